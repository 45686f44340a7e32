/*
 * Checks the material, renderer, texture, blend-shape, light, highlight, water and rounded-corner
 * actions and components by building small scenes, running them on the HostTest fixture and
 * inspecting what changed. The static builders make named Standard materials with one fixed
 * colour, attach renderers that hold exactly the given material objects, parent named children and
 * read back per-slot alphas. Each test configures actions through Fsm or FsmOn, advances frames
 * with Host.Run, then checks renderer slots by identity and colour, the captured Debug.messages
 * and the machine's active state name. Identity checks tell the original materials apart from
 * per-renderer copies, which Unity names with an " (Instance)" suffix.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using HighlightPlus;
using HutongGames.PlayMaker.Actions;
using HutongGames.PlayMaker;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;
using UnityStandardAssets.Water;
using Xunit;

// Group C: materials, renderers, textures, blend shapes, lights, highlight, water.
public class GroupCTests : HostTest
{
    /// <summary>
    /// Every material gets the same colour (0.2, 0.4, 0.6), so an untouched original can be told
    /// from a recoloured copy; alpha defaults to 1, the value the alpha tests expect in any slot an
    /// action skips.
    /// </summary>
    static Material Mat(string name, float alpha = 1f) =>
        new Material(Shader.Find("Standard")) { name = name, color = new Color(0.2f, 0.4f, 0.6f, alpha) };

    /// <summary>
    /// Assigning sharedMaterials makes the renderer hold the very objects passed in, in order, so
    /// Assert.Same can later show whether an action kept a slot's material or put a copy in its
    /// place.
    /// </summary>
    static T Rend<T>(GameObject go, params Material[] mats) where T : Renderer
    {
        var r = go.AddComponent<T>();
        r.sharedMaterials = mats;
        return r;
    }

    /// <summary>
    /// Lookups by child name, such as childObjectName "Body" or the path "Body/Face", depend on
    /// this parenting.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    /// <summary>
    /// Reads through Renderer.materials, so the alphas come from the renderer's own copies, one
    /// value per slot in slot order; three slots with only slot 1 set to 0.3 read {1, 0.3, 1}.
    /// </summary>
    static float[] Alphas(Renderer r) => r.materials.Select(m => m.color.a).ToArray();

    [Fact]
    public void ActiveHighlightPlusSwitchesTheEffectAndKeepsItEveryFrame()
    {
        var target = new GameObject("T");
        var effect = target.AddComponent<HighlightEffect>();
        // No activate setting is given and the test expects the effect switched off; everyFrame
        // keeps the action running, so the machine never leaves its single state.
        var fsm = Fsm(new ActiveHighlightPlus(), a => { a.gameObject.Value = target; a.everyFrame = true; });
        Host.Run(1);
        Assert.False(effect.enabled);
        // Switching the effect back on by hand checks that the action applies its setting again
        // each frame, not only on entry.
        effect.enabled = true;
        Host.Run(1);
        Assert.False(effect.enabled);
        Assert.Equal("State", fsm.ActiveStateName);
    }

    [Fact]
    public void ActiveHighlightPlusForListSwitchesEachAndLogsTheOneWithoutEffect()
    {
        GameObject a = new GameObject("A"), b = new GameObject("B");
        var effect = a.AddComponent<HighlightEffect>();
        effect.enabled = false;
        // B carries no HighlightEffect: the action must still switch A on and log an error ending
        // with B's name rather than stop at that entry.
        Fsm(new ActiveHighlightPlusForList(), x => { x.gameObjects = new FsmGameObject[] { a, b }; x.activate = true; }, "FINISHED");
        Host.Run(1);
        Assert.True(effect.enabled);
        Assert.Contains(Debug.messages, m => m.type == LogType.Error && m.message.EndsWith("GameObject: B"));
    }

    [Fact]
    public void ChangeMaterialColorRecoloursACopyInTheChildsSlotUntilTheStateExits()
    {
        var owner = new GameObject("Owner");
        Material skin = Mat("Skin"), cloth = Mat("Cloth"), own = Mat("Own");
        var r = Rend<SkinnedMeshRenderer>(Child(owner, "Body"), skin, cloth);
        var root = Rend<MeshRenderer>(owner, own);
        // Index 1 addresses the Cloth slot of the Body child's renderer; the owner's own
        // MeshRenderer holds a separate material that must come through untouched.
        var fsm = FsmOn(owner, new ChangeMaterialColor(), a => { a.childObjectName = "Body"; a.materialIndex = 1; a.newColor = Color.red; }, "Done");
        Host.Run(1);
        // Slot 0 keeps the very same Skin object while slot 1 holds a red copy, and the original
        // Cloth keeps the builder colour, so only the copy is recoloured.
        Assert.Same(skin, r.sharedMaterials[0]);
        Assert.NotSame(cloth, r.sharedMaterials[1]);
        Assert.Equal(Color.red, r.sharedMaterials[1].GetColor("_Color"));
        Assert.Equal(new Color(0.2f, 0.4f, 0.6f), cloth.color);
        // Leaving the state puts back the original array object for object, not just matching
        // colours.
        fsm.SendEvent("Done");
        Assert.Equal(new[] { skin, cloth }, r.sharedMaterials);
        Assert.Equal(new[] { own }, root.sharedMaterials);
    }

    [Fact]
    public void ChangeMaterialColorAndTextureRejectAnIndexOutOfRange()
    {
        var mat = Mat("Skin");
        var r = Rend<MeshRenderer>(new GameObject("Owner"), mat);
        // Index 1 on a one-slot renderer and index -1 are both out of range: each action logs the
        // same message once, hence the count of two, and the slot keeps its material.
        FsmOn(r.gameObject, new ChangeMaterialColor(), a => { a.materialIndex = 1; a.newColor = Color.red; });
        FsmOn(r.gameObject, new ChangeMaterialTexture(), a => a.materialIndex = -1);
        Host.Run(1);
        Assert.Equal(2, Debug.messages.Count(m => m.message == "Material index is out of range."));
        Assert.Same(mat, r.sharedMaterial);
    }

    [Fact]
    public void ChangeMaterialColorForHairRecoloursTheNamedMaterialForEveryRendererUnderTheChild()
    {
        var parent = new GameObject("Girl");
        var head = Child(parent, "Head");
        Material skin = Mat("Skin"), hair = Mat("Hair");
        var r = Rend<SkinnedMeshRenderer>(head, skin, hair);
        var ribbon = Mat("Ribbon");
        var other = Rend<MeshRenderer>(Child(head, "Ribbon"), ribbon);
        var fringe = Rend<MeshRenderer>(Child(head, "Fringe"), ribbon, skin, hair);
        // The action looks at every renderer under Head, Head's own included: Head and Fringe each
        // get a blue copy in their Hair slot, while Ribbon has no material named Hair and produces
        // the logged "Material not found: Hair".
        Fsm(new ChangeMaterialColorForHair(), a => { a.parentObject = parent; a.childObjectName = "Head"; a.materialName = "Hair"; a.newColor = Color.blue; });
        Host.Run(1);
        Assert.Equal(Color.blue, r.sharedMaterials[1].GetColor("_Color"));
        // The copy keeps the plain name Hair, and the original Hair asset is not recoloured.
        Assert.Equal("Hair", r.sharedMaterials[1].name);
        Assert.NotEqual(Color.blue, hair.color);
        Assert.Equal(new[] { ribbon }, other.sharedMaterials);
        // Fringe's first two slots keep the very same objects; only slot 2, the Hair slot, is
        // replaced.
        Assert.Equal(new[] { ribbon, skin }, fringe.sharedMaterials.Take(2));
        Assert.Equal(Color.blue, fringe.sharedMaterials[2].GetColor("_Color"));
        Assert.Contains(Debug.messages, m => m.message == "Material not found: Hair");
    }

    [Fact]
    public void ChangeMaterialTextureGivesACopyTheNewMainTextureUntilTheStateExits()
    {
        Material mat = Mat("Skin"), own = Mat("Own");
        var root = Rend<MeshRenderer>(new GameObject("Owner"), own);
        var r = Rend<MeshRenderer>(Child(root.gameObject, "Body"), mat);
        var tex = new Texture2D(2, 2);
        // No materialIndex is set, so slot 0 of Body's single-slot renderer is the one that
        // receives the texture.
        var fsm = FsmOn(root.gameObject, new ChangeMaterialTexture(), a => { a.childObjectName = "Body"; a.newTexture = tex; }, "Done");
        Host.Run(1);
        Assert.Same(tex, r.sharedMaterial.mainTexture);
        // The new texture sits on a copy; the original material still has no main texture.
        Assert.Null(mat.mainTexture);
        fsm.SendEvent("Done");
        Assert.Same(mat, r.sharedMaterial);
        Assert.Equal(new[] { own }, root.sharedMaterials);
    }

    [Fact]
    public void GetMaterialStoresTheInstanceOrTheSharedMaterial()
    {
        var owner = new GameObject("Owner");
        var mat = Mat("Skin");
        var eye = Mat("Eye");
        var r = Rend<MeshRenderer>(owner, mat, eye);
        // past starts out holding mat so the read from index 2, beyond the two slots, can be seen
        // to leave the variable as it was.
        FsmMaterial own = new FsmMaterial(), shared = new FsmMaterial(), sharedEye = new FsmMaterial(), past = new FsmMaterial { Value = mat };
        // The shared reads are set up before the instance read because that one replaces slot 0;
        // the expected values assume the machines run in the order they were created.
        FsmOn(owner, new GetMaterial(), a => { a.getSharedMaterial = true; a.materialIndex = 1; a.material = sharedEye; });
        FsmOn(owner, new GetMaterial(), a => { a.getSharedMaterial = true; a.material = shared; });
        // Without getSharedMaterial the action takes Renderer.material, which gives the renderer a
        // copy named "Skin (Instance)" in slot 0; the assertions below find that same copy as the
        // renderer's sharedMaterial.
        FsmOn(owner, new GetMaterial(), a => a.material = own);
        FsmOn(owner, new GetMaterial(), a => { a.materialIndex = 2; a.material = past; });
        Host.Run(1);
        Assert.Same(eye, sharedEye.Value);
        Assert.Same(mat, shared.Value);
        Assert.Equal("Skin (Instance)", own.Value.name);
        Assert.Same(own.Value, r.sharedMaterial);
        Assert.Same(mat, past.Value);
    }

    [Fact]
    public void SetAlphaForMaterialSetsOneSlotOfTheRenderersOwnMaterials()
    {
        var mat = Mat("Eye");
        var r = Rend<MeshRenderer>(new GameObject("Owner"), Mat("Skin"), mat);
        // Slot 1 gets alpha 0.5 on the renderer's copy, giving alphas {1, 0.5}, while the Eye
        // original keeps alpha 1.
        FsmOn(r.gameObject, new SetAlphaForMaterial(), a => { a.materialIndex = 1; a.alpha = 0.5f; }, "FINISHED");
        // Index 2 is past the two slots; the expected alphas show that this action changes
        // nothing.
        FsmOn(r.gameObject, new SetAlphaForMaterial(), a => { a.materialIndex = 2; a.alpha = 0f; });
        Host.Run(1);
        Assert.Equal(new[] { 1f, 0.5f }, Alphas(r));
        Assert.Equal(1f, mat.color.a);
    }

    [Fact]
    public void SetAlphaForMaterialGameObjectSkipsIndexesOutOfRange()
    {
        var r = Rend<MeshRenderer>(new GameObject("Owner"), Mat("A"), Mat("B"));
        // Of the indexes {-1, 1, 2} only 1 lies within the two slots, so the result is {1, 0.3}.
        FsmOn(r.gameObject, new SetAlphaForMaterialGameObject(), a => { a.materialIndexes = new FsmInt[] { -1, 1, 2 }; a.alpha = 0.3f; }, "FINISHED");
        Host.Run(1);
        Assert.Equal(new[] { 1f, 0.3f }, Alphas(r));
    }

    [Fact]
    public void SetAlphaForMaterialNameGameObjectMatchesTheNamesWithOrWithoutTheInstanceSuffix()
    {
        var r = Rend<MeshRenderer>(new GameObject("Owner"), Mat("A"), Mat("B"), Mat("C"), Mat("A"));
        // Slots are A, B, C, A. "A" matches both A slots and "C (Instance)" matches C, so a name
        // is compared with or without the suffix and every matching slot changes: {0.5, 1, 0.5,
        // 0.5}.
        FsmOn(r.gameObject, new SetAlphaForMaterialNameGameObject(), a => { a.materialNames = new FsmString[] { "A", "C (Instance)" }; a.alpha = 0.5f; }, "FINISHED");
        Host.Run(1);
        Assert.Equal(new[] { 0.5f, 1f, 0.5f, 0.5f }, Alphas(r));
    }

    [Fact]
    public void SetAlphaForMaterialNameGameObjectExclusionSparesTheExcludedNames()
    {
        var r = Rend<MeshRenderer>(new GameObject("Owner"), Mat("A"), Mat("B"), Mat("C"));
        // Here the names work the other way round: "B (Instance)" and "C" both spare their slots
        // whichever form the name takes, so only A drops to 0.2.
        FsmOn(r.gameObject, new SetAlphaForMaterialNameGameObjectExclusion(), a => { a.excludeMaterialNames = new FsmString[] { "B (Instance)", "C" }; a.alpha = 0.2f; }, "FINISHED");
        Host.Run(1);
        Assert.Equal(new[] { 0.2f, 1f, 1f }, Alphas(r));
    }

    [Fact]
    public void SetAlphaForMultiMaterialSetsTheListedSlotsAndSkipsThosePastTheEnd()
    {
        var r = Rend<MeshRenderer>(new GameObject("Owner"), Mat("A"), Mat("B"), Mat("C"));
        // Indices 0 and 2 fall within the three slots and go to 0; index 3 is past the end and is
        // skipped, leaving {0, 1, 0}.
        FsmOn(r.gameObject, new SetAlphaForMultiMaterial(), a => { a.materialIndices = new FsmInt[] { 0, 2, 3 }; a.alpha = 0f; }, "FINISHED");
        Host.Run(1);
        Assert.Equal(new[] { 0f, 1f, 0f }, Alphas(r));
    }

    /// <summary>
    /// Gives the mesh the requested number of blend shapes, named Shape0 upward with one frame
    /// each, so indexes 0 to shapes - 1 are valid and higher ones are not.
    /// </summary>
    static SkinnedMeshRenderer Skinned(GameObject go, int shapes)
    {
        var r = go.AddComponent<SkinnedMeshRenderer>();
        r.sharedMesh = new Mesh();
        for (int i = 0; i < shapes; i++) r.sharedMesh.AddBlendShapeFrame("Shape" + i, 100f, null, null, null);
        return r;
    }

    [Fact]
    public void SetBlendShapeValueCopyCopiesTheSourceWeightsByIndex()
    {
        GameObject a = new GameObject("A"), b = new GameObject("B");
        var source = Skinned(a, 3);
        var target = Skinned(b, 2);
        for (int i = 0; i < 3; i++) source.SetBlendShapeWeight(i, 10f * (i + 1));
        // The source has weights 10, 20, 30 on three shapes and the target only two shapes, so
        // indexes 0 and 1 are copied; the test expects index 2 of the target to read 0.
        var fsm = Fsm(new SetBlendShapeValueCopy(), x => { x.gameObjectA = a; x.gameObjectB = b; }, "FINISHED");
        Host.Run(1);
        Assert.Equal(new[] { 10f, 20f, 0f }, new[] { 0, 1, 2 }.Select(target.GetBlendShapeWeight));
        Assert.Equal("FINISHED", fsm.ActiveStateName);
    }

    [Fact]
    public void SetBlendShapeValueForChildGameObjectWritesOnlyAnIndexTheMeshHas()
    {
        var owner = new GameObject("Owner");
        var face = Skinned(Child(Child(owner, "Body"), "Face"), 3);
        // "Body/Face" is a path two levels down; index 2 exists among the three shapes and takes
        // 75.
        FsmOn(owner, new SetBlendShapeValueForChildGameObject(), a => { a.childName = "Body/Face"; a.blendShapeIndex = 2; a.blendShapeValue = 75f; });
        // Index 3 is one past the last shape, so this action only logs the not-found message.
        FsmOn(owner, new SetBlendShapeValueForChildGameObject(), a => { a.childName = "Body/Face"; a.blendShapeIndex = 3; a.blendShapeValue = 5f; });
        Host.Run(1);
        Assert.Equal(75f, face.GetBlendShapeWeight(2));
        Assert.Contains(Debug.messages, m => m.message == "SkinnedMeshRenderer or blend shape index not found.");
    }

    [Fact]
    public void SetIntensityForDirectLightChangesOnlyADirectionalLight()
    {
        var sun = new GameObject("Sun").AddComponent<Light>();
        sun.type = LightType.Directional;
        var lamp = new GameObject("Lamp").AddComponent<Light>();
        // A Unity Light defaults to a point light, so the lamp, whose type is never set, is
        // refused with an error and keeps intensity 1, while the directional sun takes 3.
        FsmOn(sun.gameObject, new SetIntensityForDirectLight(), a => a.intensity = 3f);
        FsmOn(lamp.gameObject, new SetIntensityForDirectLight(), a => a.intensity = 3f);
        Host.Run(1);
        Assert.Equal(3f, sun.intensity);
        Assert.Equal(1f, lamp.intensity);
        Assert.Contains(Debug.messages, m => m.type == LogType.Error && m.message.EndsWith("The specified light is not a Direct Light"));
    }

    [Fact]
    public void SetMaterialPutsTheMaterialInItsSlotWithinTheArray()
    {
        var owner = new GameObject("Owner");
        var r = Rend<MeshRenderer>(owner, Mat("A"), Mat("B"));
        // The default index 0 gets X and index 1 gets Y; index 2 is past the two slots, so Z goes
        // nowhere and the array keeps its length of two.
        FsmOn(owner, new SetMaterial(), a => a.material = Mat("X"));
        FsmOn(owner, new SetMaterial(), a => { a.materialIndex = 1; a.material = Mat("Y"); });
        FsmOn(owner, new SetMaterial(), a => { a.materialIndex = 2; a.material = Mat("Z"); });
        Host.Run(1);
        // The slots hold copies named with the " (Instance)" suffix, not the materials that were
        // passed in.
        Assert.Equal(new[] { "X (Instance)", "Y (Instance)" }, r.sharedMaterials.Select(m => m.name));
    }

    [Fact]
    public void SetMaterialAlphaValueCopyTakesOnlyTheAlpha()
    {
        GameObject a = new GameObject("A"), b = new GameObject("B");
        Rend<MeshRenderer>(a, Mat("A", 0.25f));
        // B's material is red with full alpha; after the copy only alpha changes, to A's 0.25,
        // giving (1, 0, 0, 0.25).
        var rb = Rend<MeshRenderer>(b, new Material(Shader.Find("Standard")) { color = Color.red });
        Fsm(new SetMaterialAlphaValueCopy(), x => { x.gameObjectA = a; x.gameObjectB = b; });
        Host.Run(1);
        Assert.Equal(new Color(1f, 0f, 0f, 0.25f), rb.material.color);
    }

    // Each colour action picks from its own table: every entry, the last included, comes up.
    [Theory]
    [InlineData(typeof(SetRandomEyeColor))]
    [InlineData(typeof(SetRandomHairColor))]
    [InlineData(typeof(SetRandomSkinColor))]
    [InlineData(typeof(SetRandomSocksColor))]
    public void RandomColourActionsPickEveryEntryOfTheirTable(System.Type type)
    {
        var action = (FsmStateAction)System.Activator.CreateInstance(type);
        // No configuration is needed; the action ends on entry and the machine moves to FINISHED
        // after one frame.
        var fsm = Fsm(action, null, "FINISHED");
        Host.Run(1);
        Assert.Equal("FINISHED", fsm.ActiveStateName);
        // The table is read by reflection from the private instance field colors, and the result
        // from the public field selectedColor.
        var table = (Color[])type.GetField("colors", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(action);
        var stored = (FsmColor)type.GetField("selectedColor").GetValue(action);
        // A fixed seed makes the sequence of draws repeatable from run to run.
        Random.InitState(7);
        var seen = new System.Collections.Generic.HashSet<Color>();
        for (int i = 0; i < 4000; i++)
        {
            // Calling OnEnter directly draws again without the machine; SetEquals also fails if
            // any stored colour lies outside the table.
            action.OnEnter();
            seen.Add(stored.Value);
        }
        Assert.True(seen.SetEquals(table));
    }

    [Fact]
    public void SetRandomMaterialWithVariablePutsThePickInTheSlotAndTheVariable()
    {
        var owner = new GameObject("Owner");
        var r = Rend<MeshRenderer>(owner, Mat("A"), Mat("B"));
        Material x = Mat("X"), y = Mat("Y");
        var action = new SetRandomMaterialWithVariable();
        // Index 1 is the second of two slots, so the random pick from {X, Y} lands there and is
        // also kept in selectedMaterial.
        FsmOn(owner, action, a => { a.materialIndex = 1; a.materials = new FsmMaterial[] { x, y }; });
        Host.Run(1);
        Assert.Contains(action.selectedMaterial.Value, new[] { x, y });
        Assert.Same(action.selectedMaterial.Value, r.sharedMaterials[1]);
    }

    [Fact]
    public void SetRandomMaterialWithVariableSkipsASlotPastTheEnd()
    {
        var owner = new GameObject("Owner");
        var r = Rend<MeshRenderer>(owner, Mat("A"));
        var action = new SetRandomMaterialWithVariable();
        // Index 1 is past the single slot: nothing is stored in the variable and the array stays
        // at one material.
        FsmOn(owner, action, a => { a.materialIndex = 1; a.materials = new FsmMaterial[] { Mat("X") }; });
        Host.Run(1);
        Assert.Null(action.selectedMaterial.Value);
        Assert.Single(r.sharedMaterials);
    }

    [Fact]
    public void SetRandomTextureStoresATextureAndItsIndex()
    {
        var textures = new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
        var action = new SetRandomTexture();
        // Whatever index is drawn, storeTexture must be the texture found at storeIndex in the
        // list.
        Fsm(action, a => a.textures = textures);
        Host.Run(1);
        Assert.Same(textures[action.storeIndex.Value], action.storeTexture.Value);
    }

    [Fact]
    public void SetRandomTextureForGameObjectMaterialTexturesTheNamedInstance()
    {
        var r = Rend<MeshRenderer>(new GameObject("Owner"), Mat("Skin"), Mat("Eye"));
        var textures = new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1) };
        var action = new SetRandomTextureForGameObjectMaterial();
        // "Eye (Instance)" names the second slot's copy; the pick goes onto that material only,
        // and selectedTextureIndex points at the chosen texture.
        FsmOn(r.gameObject, action, a => { a.materialName = "Eye (Instance)"; a.textures = textures.Select(t => (FsmTexture)t).ToArray(); a.numberOfTextures = 2; });
        Host.Run(1);
        Assert.Same(textures[action.selectedTextureIndex.Value], action.selectedTexture.Value);
        Assert.Same(action.selectedTexture.Value, r.sharedMaterials[1].mainTexture);
        Assert.Null(r.sharedMaterials[0].mainTexture);
    }

    [Fact]
    public void SetRandomTextureForGameObjectMaterialLeavesATextureIndexPastTheListUnapplied()
    {
        var r = Rend<MeshRenderer>(new GameObject("Owner"), Mat("Eye"));
        var action = new SetRandomTextureForGameObjectMaterial();
        // numberOfTextures is 40 while the list holds a single texture, so the draw can yield an
        // index with no texture behind it.
        FsmOn(r.gameObject, action, a => { a.materialName = "Eye (Instance)"; a.textures = new FsmTexture[] { new Texture2D(1, 1) }; a.numberOfTextures = 40; });
        Random.InitState(3);
        Host.Run(1);
        // The index must fall between 1 and 39, past the one-entry list, and the material's main
        // texture then stays null.
        Assert.InRange(action.selectedTextureIndex.Value, 1, 39);
        Assert.Null(r.sharedMaterial.mainTexture);
    }

    [Fact]
    public void SetTextureForGameObjectMaterialTexturesTheFirstNameByPrefix()
    {
        var r = Rend<MeshRenderer>(new GameObject("Owner"), Mat("Skin"), Mat("HairBand"), Mat("Hair"));
        var tex = new Texture2D(1, 1);
        // Materials are matched by name prefix in slot order: "Hair" hits HairBand in slot 1
        // before reaching Hair in slot 2, so only slot 1 gets the texture.
        FsmOn(r.gameObject, new SetTextureForGameObjectMaterial(), a => { a.materialName = "Hair"; a.newTexture = tex; });
        // No slot name starts with "Cape", so this action logs an error naming the material and
        // the owner object.
        FsmOn(r.gameObject, new SetTextureForGameObjectMaterial(), a => a.materialName = "Cape");
        Host.Run(1);
        Assert.Equal(new Texture[] { null, tex, null }, r.sharedMaterials.Select(m => m.mainTexture));
        Assert.Contains(Debug.messages, m => m.type == LogType.Error && m.message.EndsWith("Material with name Cape not found on Owner"));
    }

    [Fact]
    public void DisplaceSwitchesTheGlobalWaterKeywords()
    {
        // Adding Displace enables it, which switches the global WATER_VERTEX_DISPLACEMENT_ON
        // keyword on and the OFF keyword off; disabling the component swaps them back.
        var water = new GameObject("Water", typeof(WaterBase)).AddComponent<Displace>();
        Assert.True(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON"));
        Assert.False(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_OFF"));
        water.enabled = false;
        Assert.False(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON"));
        Assert.True(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_OFF"));
    }

    [Fact]
    public void GerstnerDisplaceSwitchesTheKeywordsWithItsObject()
    {
        var go = new GameObject("Sea", typeof(WaterBase), typeof(GerstnerDisplace));
        // Deactivating the object turns displacement off globally and reactivating turns it back
        // on, following the object's active state.
        go.SetActive(false);
        Assert.True(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_OFF"));
        go.SetActive(true);
        Assert.True(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON"));
    }

    [Fact]
    public void RoundedCornersGivesItsMaterialTheClampedRadiusAndRejectsCornerPoints()
    {
        var go = new GameObject("Panel", typeof(RectTransform));
        var rt = (RectTransform)go.transform;
        // A 100 by 30 rect with the default centre pivot placed at (500, 300) spans x 450 to 550
        // and y 285 to 315.
        rt.sizeDelta = new Vector2(100f, 30f);
        rt.position = new Vector3(500f, 300f, 0f);
        var image = go.AddComponent<Image>();
        var corners = go.AddComponent<RoundedCorners>();
        Host.Run(1);
        var mat = image.material;
        Assert.Equal("UI/RoundedCorners", mat.shader.name);
        // The expected radius 15 is half the 30-unit height, the largest that fits the shorter
        // side; width and height reach the shader as 100 and 30.
        Assert.Equal(new[] { 15f, 100f, 30f }, new[] { "_Radius", "_Width", "_Height" }.Select(mat.GetFloat));
        var events = new GameObject("EventSystem").AddComponent<EventSystem>();
        bool Hit(float x, float y)
        {
            var hits = new List<RaycastResult>();
            events.RaycastAll(new PointerEventData(events) { position = new Vector2(x, y) }, hits);
            return hits.Count > 0;
        }
        // With radius 15, both right-hand arcs centre on (535, 300). (545, 305) lies about 11.2
        // from that centre and is hit; (549, 314) is inside the rect but about 19.8 from the
        // centre, in a cut-off corner, and is missed.
        Assert.True(Hit(500f, 300f));
        Assert.True(Hit(545f, 305f));
        Assert.False(Hit(549f, 314f));
        // A top-left pivot moves the rect, not where its corners are cut.
        rt.pivot = new Vector2(0f, 1f);
        // With pivot (0, 1) at (500, 300) the rect spans x 500 to 600 and y 270 to 300; its centre
        // (550, 285) is hit, while (501, 299), about 19.8 from the top-left arc centre (515, 285),
        // is missed.
        Assert.True(Hit(550f, 285f));
        Assert.False(Hit(501f, 299f));
        // Disabling the component takes its material off the image, and Assert.False(mat) relies
        // on a UnityEngine.Object converting to false once it has been destroyed.
        corners.enabled = false;
        Assert.Null(image.material);
        Assert.False(mat);
    }
}
