/*
 * Holds a feedback form's fields on one ContactCYNENIX model, each property forwarding to a model
 * field through SetField so change notifications fire under the given name. Email and Comments
 * read back as empty strings when unset. Setting AttachmentStream also stores its contents as
 * Base64 on the model. Validate checks the email and comment length, and ContactCYNENIX sends the
 * model through the injected service while IsBusy is true.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BrareLix.Services;
using BrareLix.Models;
using System.IO;
using System.Text.RegularExpressions;
namespace BrareLix.ViewModels
{
	public class ContactViewModel : ViewModelBase
	{
		public string Name
		{ 
			get { return contactCYNENIX.Name; }
			set { SetField(ref contactCYNENIX.Name, value, "Name"); } 
		}
		public string Email
		{ 
			get { 
				if (contactCYNENIX.EmailAddress == null) 
					return ""; 
				return contactCYNENIX.EmailAddress; } 
			set { SetField(ref contactCYNENIX.EmailAddress, value, "Email"); } 
		}
		public string Comments
		{ 
			get { 
				if (contactCYNENIX.Comments == null)
					return "";
				return contactCYNENIX.Comments; } 
			set { SetField(ref contactCYNENIX.Comments, value, "Comments"); } 
		}
		public bool ContactMe
		{ 
			get { return contactCYNENIX.ContactMe; }
			set { SetField(ref contactCYNENIX.ContactMe, value, "ContactMe"); } 
		}
		public MemoryStream AttachmentStream
		{
			get { return attachmentStream; }
			set {
				SetField (ref attachmentStream, value, "AttachmentStream");
				// A null or zero-length stream sets the Base64 text to null rather than an empty
				// string.
				if (attachmentStream != null && attachmentStream.Length > 0) {
					contactCYNENIX.AttachmentBASE64Str = Convert.ToBase64String (attachmentStream.ToArray ());
				} else { 
					contactCYNENIX.AttachmentBASE64Str = null;		
				}
			}
		}
		public string AttachmentName
		{ 
			get { return contactCYNENIX.AttachmentName; }
			set { SetField(ref contactCYNENIX.AttachmentName, value, "AttachmentName"); } 
		}
		public string ContactType
		{ 
			get { return contactCYNENIX.ContactType; }
			set { SetField(ref contactCYNENIX.ContactType, value, "ContactType"); } 
		}
		public string Subject
		{ 
			get { return contactCYNENIX.Subject; }
			set { SetField(ref contactCYNENIX.Subject, value, "Subject"); } 
		}

		public IDangerousGoods service;

		private MemoryStream attachmentStream;
		private ContactCYNENIX contactCYNENIX = new ContactCYNENIX();

		public ContactViewModel(IDangerousGoods service)
		{
			if (service == null) throw new ArgumentNullException("service");
			this.service = service;
		}

		public override bool Validate()
		{
			ValidateProperty(() => 
				(ContactMe == false && string.IsNullOrEmpty(Email)) 
			|| (Regex.IsMatch (Email, @"^[A-Z0-9._%+-]+@[A-Z0-9.-]+\.[A-Z]{2,}$", RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250))) , 
				"Invalid email address");
			// Needs at least six characters; the null check never fails because the getter returns
			// "" instead of null.
			ValidateProperty (() => Comments != null && Comments.Length > 5, "Text should be longer than 5 characters");
			return IsValid;
				
		} 

		public async Task<bool> ContactCYNENIX()
		{
			try 
			{
				// The finally block resets IsBusy even when the service call throws.
				IsBusy = true;
				return await service.ContactCYNENIX(contactCYNENIX);
			} 
			finally
			{
				IsBusy = false;	
			}
		}

	}
}
