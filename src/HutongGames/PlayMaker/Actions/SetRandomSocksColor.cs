/*
 * Picks one color at random from a fixed table, writes it into an FSM color variable, and ends the
 * action in the same frame. OnEnter does all the work: it draws an index over the whole table,
 * copies that entry into selectedColor, then calls Finish. Because it finishes at once, no
 * per-frame update runs. The color table is the only data and is built for each action instance
 * when its field initializer runs.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.System)]
	public class SetRandomSocksColor : ComponentAction<Renderer>
	{
		/// <summary>
		/// Output slot. RequiredField makes the editor ask for a variable here. OnEnter writes to
		/// selectedColor.Value without checking for null, so a variable must be bound before the
		/// state runs.
		/// </summary>
		[RequiredField]
		[Tooltip("選ばれたランダムな色を格納する変数")]
		public FsmColor selectedColor;

		/// <summary>
		/// PlayMaker calls this when the action is added or reset in the editor. Clearing
		/// selectedColor leaves the output unbound until a variable is chosen again.
		/// </summary>
		public override void Reset()
		{
			selectedColor = null;
		}

		public override void OnEnter()
		{
			// The int overload of Random.Range excludes its upper bound, so the index runs from 0
			// to colors.Length - 1 and every entry can be drawn. For a table of 10 entries the
			// result would be 0 to 9, never 10.
			int randomIndex = Random.Range(0, colors.Length);
			// Each index is equally likely, so a color listed several times in the table, such as
			// (1, 0.7137255, 0.7568628), comes up proportionally more often than one listed once.
			selectedColor.Value = colors[randomIndex];
			// Finishing right away lets the state move on in the same frame.
			Finish();
		}

		/// <summary>
		/// The field initializer runs when the action object is constructed, so the table is filled
		/// before OnEnter even though it is declared below it. The three-argument Color constructor
		/// sets alpha to 1, so every pick is fully opaque. Duplicate entries act as weights, and
		/// adding or removing copies shifts every color's odds. One run of entries has equal red,
		/// green and blue channels stepping from 0 up to 1.
		/// </summary>
		private Color[] colors = new Color[]
		{
			new Color(0.9882353f, 0.6509804f, 0.7137255f),
			new Color(0.9843137f, 0.7607843f, 0.7529412f),
			new Color(0.9372549f, 0.7333333f, 0.5215687f),
			new Color(0.9568627f, 0.8470588f, 0.7686275f),
			new Color(0.9764706f, 0.7333333f, 0.7372549f),
			new Color(0.9764706f, 0.7647059f, 0.7098039f),
			new Color(0.9921569f, 0.7843137f, 0.7058824f),
			new Color(0.9647059f, 0.6745098f, 0.6862745f),
			new Color(0.972549f, 0.7803922f, 0.7607843f),
			new Color(0.9882353f, 0.7764706f, 0.7098039f),
			new Color(0.945098f, 0.7607843f, 0.7372549f),
			new Color(0.9882353f, 0.8196079f, 0.7803922f),
			new Color(0.9764706f, 0.6745098f, 0.7372549f),
			new Color(0.9490196f, 0.6862745f, 0.6862745f),
			new Color(0.9764706f, 0.7215686f, 0.7450981f),
			new Color(0.9803922f, 0.7019608f, 0.7607843f),
			new Color(0.9686275f, 0.7490196f, 0.8039216f),
			new Color(0.9803922f, 0.772549f, 0.7764706f),
			new Color(0.9921569f, 0.8196079f, 0.7960784f),
			new Color(0.9803922f, 0.7686275f, 0.7647059f),
			new Color(0.972549f, 0.7333333f, 0.7333333f),
			new Color(0.972549f, 0.7254902f, 0.7254902f),
			new Color(0.9882353f, 0.7176471f, 0.7176471f),
			new Color(0.9882353f, 0.7176471f, 0.7176471f),
			new Color(0.9843137f, 0.7098039f, 0.7098039f),
			new Color(0.972549f, 0.7176471f, 0.7137255f),
			new Color(0.9686275f, 0.7215686f, 0.7176471f),
			new Color(0.9764706f, 0.7215686f, 0.7254902f),
			new Color(0.9843137f, 0.7098039f, 0.7176471f),
			new Color(0.9803922f, 0.7176471f, 0.7176471f),
			new Color(0.9803922f, 0.7176471f, 0.7254902f),
			new Color(0.9843137f, 0.7137255f, 0.7215686f),
			new Color(0.972549f, 0.7176471f, 0.7215686f),
			new Color(0.9843137f, 0.7098039f, 0.7254902f),
			new Color(0.9764706f, 0.7137255f, 0.7254902f),
			new Color(0.9803922f, 0.7098039f, 0.7254902f),
			new Color(0.9843137f, 0.7098039f, 0.7294118f),
			new Color(0.9803922f, 0.7098039f, 0.7294118f),
			new Color(0.9764706f, 0.7137255f, 0.7333333f),
			new Color(0.9843137f, 0.7058824f, 0.7294118f),
			new Color(0.9764706f, 0.7098039f, 0.7333333f),
			new Color(0.9843137f, 0.7019608f, 0.7333333f),
			new Color(0.9764706f, 0.7098039f, 0.7372549f),
			new Color(0.9764706f, 0.7098039f, 0.7372549f),
			new Color(0.9803922f, 0.7058824f, 0.7372549f),
			new Color(0.9803922f, 0.7019608f, 0.7372549f),
			new Color(0.9254902f, 0.7568627f, 0.7568627f),
			new Color(0.9137255f, 0.7411765f, 0.7411765f),
			new Color(0.9137255f, 0.7450981f, 0.7450981f),
			new Color(0.9215686f, 0.7529412f, 0.7529412f),
			new Color(0.9215686f, 0.7490196f, 0.7490196f),
			new Color(0.9176471f, 0.7490196f, 0.7490196f),
			new Color(0.9176471f, 0.7490196f, 0.7490196f),
			new Color(0.9176471f, 0.7450981f, 0.7450981f),
			new Color(0.9137255f, 0.7450981f, 0.7450981f),
			new Color(0.9137255f, 0.7411765f, 0.7411765f),
			new Color(0.7960784f, 0.7450981f, 0.8901961f),
			new Color(0.7882353f, 0.7372549f, 0.8823529f),
			new Color(0.7843137f, 0.7372549f, 0.8862745f),
			new Color(0.7921569f, 0.7411765f, 0.8823529f),
			new Color(0.7843137f, 0.7294118f, 0.8823529f),
			new Color(0.7882353f, 0.7372549f, 0.8823529f),
			new Color(0.7882353f, 0.7411765f, 0.8823529f),
			new Color(0.7803922f, 0.7333333f, 0.8784314f),
			new Color(0.7803922f, 0.7294118f, 0.8784314f),
			new Color(0.7803922f, 0.7333333f, 0.8823529f),
			new Color(0f, 0f, 0f),
			new Color(0.03333333f, 0.03333333f, 0.03333333f),
			new Color(0.06666667f, 0.06666667f, 0.06666667f),
			new Color(0.1f, 0.1f, 0.1f),
			new Color(0.1333333f, 0.1333333f, 0.1333333f),
			new Color(0.1666667f, 0.1666667f, 0.1666667f),
			new Color(0.2f, 0.2f, 0.2f),
			new Color(0.2333333f, 0.2333333f, 0.2333333f),
			new Color(0.2666667f, 0.2666667f, 0.2666667f),
			new Color(0.3f, 0.3f, 0.3f), new Color(0.3333333f, 0.3333333f, 0.3333333f),
			new Color(0.3666667f, 0.3666667f, 0.3666667f),
			new Color(0.4f, 0.4f, 0.4f), new Color(0.4333333f, 0.4333333f, 0.4333333f),
			new Color(0.4666667f, 0.4666667f, 0.4666667f),
			new Color(0.5f, 0.5f, 0.5f), new Color(0.5333333f, 0.5333333f, 0.5333333f),
			new Color(0.5666667f, 0.5666667f, 0.5666667f),
			new Color(0.6f, 0.6f, 0.6f), new Color(0.6333333f, 0.6333333f, 0.6333333f),
			new Color(0.6666667f, 0.6666667f, 0.6666667f),
			new Color(0.7f, 0.7f, 0.7f), new Color(0.7333333f, 0.7333333f, 0.7333333f),
			new Color(0.7666667f, 0.7666667f, 0.7666667f), 
			new Color(0.8f, 0.8f, 0.8f), new Color(0.8333333f, 0.8333333f, 0.8333333f),
			new Color(0.8666667f, 0.8666667f, 0.8666667f),
			new Color(0.9f, 0.9f, 0.9f), new Color(0.9333333f, 0.9333333f, 0.9333333f),
			new Color(0.9666667f, 0.9666667f, 0.9666667f), new Color(1f, 1f, 1f),
			new Color(1f, 0.7529412f, 0.7960784f), new Color(1f, 0.7137255f, 0.7568628f), new Color(1f, 0.6470588f, 0.7137255f), new Color(0.9803922f, 0.7294118f, 0.8235294f), new Color(0.9882353f, 0.8392157f, 0.854902f), new Color(1f, 0.7137255f, 0.7568628f), new Color(1f, 0.5607843f, 0.7372549f),
			new Color(1f, 0.4117647f, 0.7058824f), new Color(0.9372549f, 0.5137255f, 0.7098039f),
			new Color(1f, 0.7137255f, 0.7568628f), new Color(1f, 0.7098039f, 0.8039216f), new Color(1f, 0.7254902f, 0.7607843f), new Color(1f, 0.7686275f, 0.8f),
			new Color(1f, 0.7137255f, 0.7568628f), new Color(1f, 0.7137255f, 0.7568628f), new Color(1f, 0.5607843f, 0.7372549f), new Color(1f, 0.7137255f, 0.7568628f), new Color(1f, 0.7137255f, 0.7568628f), new Color(1f, 0.5607843f, 0.7372549f), new Color(0.9803922f, 0.7294118f, 0.8235294f),
			new Color(1f, 0.7529412f, 0.7960784f), new Color(1f, 0.7137255f, 0.7568628f), new Color(1f, 0.7137255f, 0.7568628f), new Color(1f, 0.5607843f, 0.7372549f), new Color(1f, 0.4117647f, 0.7058824f), new Color(1f, 0.5607843f, 0.7372549f), new Color(1f, 0.4117647f, 0.7058824f), new Color(1f, 0.4117647f, 0.7058824f), new Color(1f, 0.4117647f, 0.7058824f), new Color(1f, 0.4117647f, 0.7058824f)
		};
	}
}
