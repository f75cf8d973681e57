// Stand-in for NGUI's UILabel (Tasharen Entertainment): keeps its text and style.
public class UILabel : UIWidget
{
	string mText = "";

	public UIFont.SymbolStyle symbolStyle = UIFont.SymbolStyle.Uncolored;
	public string text { get { return mText; } set { mText = value ?? ""; } }
}
