// Stand-in of the NGUI UI library: a text label that keeps the text it is given.
public class UILabel : UIWidget
{
	public string text { get; set; }
}
