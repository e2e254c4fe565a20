/*
 * Carries the page, date, sender address and sender name text for a fax header, each starting as
 * an empty string.
 */
namespace Norvirex.Imaging
{
	public class BrFaxImageHeaderInfo
	{
		public string Page { get; set; }
		public string Date { get; set; }
		public string SenderAddress{ get; set; }
		public string SenderName{ get; set; }
		public BrFaxImageHeaderInfo(){
			this.Page = "";
			this.Date = "";
			this.SenderAddress = "";
			this.SenderName = "";
		}
	}
}
