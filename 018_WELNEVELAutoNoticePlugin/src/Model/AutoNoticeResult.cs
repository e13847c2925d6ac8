/*
 * A plain data record for one notice result; Distance is nullable so a result can carry no
 * measured distance.
 */
namespace WELNEVEL.AutoNoticePlugin.Model;

public class AutoNoticeResult
{
	public int Id { get; set; }
	public string Description { get; set; }
	public string Name { get; set; }
	public string Hyperlink { get; set; }
	public System.Windows.Input.ICommand HyperlinkCmd { get; set; }
	public string SoundPath { get; set; }
	public double? Distance { get; set; }
}
