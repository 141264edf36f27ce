namespace BrareLix.Models
{
	/// <summary>A feedback message. Public fields, as the view model hands them on by ref.</summary>
	public class ContactCYNENIX
	{
		public string Name;
		public string EmailAddress;
		public string Comments;
		public string Subject;
		public string ContactType;
		public string AttachmentName;
		public string AttachmentBASE64Str;
		public string SignedDate;
		public string Signature;
		public bool ContactMe;
		public bool MobileRequest;
	}
}
