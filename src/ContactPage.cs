/*
 * Builds a contact form page in code and binds its name, email, subject, comments, contact switch
 * and attachment controls to a ContactViewModel created over App.DGService. Submit checks
 * connectivity, validates through the view model, sends, reports the outcome and pops the page on
 * success. Attach takes or picks a photo with the media plugin, resizes it through the IImageUtil
 * dependency service, stores the bytes and file name on the view model and shows a thumbnail;
 * Remove clears all three. Bindings on AttachmentName decide which attachment controls show, and
 * an overlay bound to IsBusy covers the form.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using BrareLix.ViewModels;
using BrareLix.Behaviors;
using Plugin.Connectivity;
using BrareLix.Converters;
using BrareLix.Interfaces;

namespace BrareLix
{
	public class ContactPage : ContentPage
	{
		// Controls
		protected ContactViewModel ViewModel;
		protected Entry Name;
		protected Entry Email;
		protected Label EmailValidationMessage;
		protected Editor Comments;
		protected Switch ContactMe;
		protected Button Submit;
		protected StackLayout BusyOverlay;

		/// <summary>
		/// missingTerm only pre-fills the subject when it has non-whitespace text; for example
		/// "abc" gives the subject "Item not found - abc".
		/// </summary>
		public ContactPage (string missingTerm = "")
		{
			// The title is set only on Android; other platforms keep no title here.
			Device.OnPlatform (Android: () => 
				{
					Title = "Dangerous Goods";
				});

			// ViewModel
			ViewModel = new ContactViewModel (App.DGService);
			// The string-path bindings below resolve against this context, so it must be the view
			// model before they take effect.
			BindingContext = ViewModel;

			// Name
			Name = new Entry ();
			Name.SetBinding (Entry.TextProperty, "Name");
			Name.Behaviors.Add (new MaxLengthEntryBehavior () { MaxLength = 100 });

			// Email
			Email = new Entry ();
			Email.SetBinding (Entry.TextProperty, "Email");
			Email.Behaviors.Add (new MaxLengthEntryBehavior () { MaxLength = 100 });
			// The behavior is kept in a local because the validation message trigger binds to its
			// IsValid property.
			var eVal = new EmailValidatorBehavior();
			Email.Behaviors.Add (eVal);
			Email.Keyboard = Keyboard.Email;

			// Comments
			Comments = new Editor () {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HeightRequest = 120
			};
			Comments.SetBinding (Editor.TextProperty, "Comments");
			Comments.Behaviors.Add (new MaxLengthEditorBehavior () { MaxLength = 500 });
			Comments.Keyboard = Keyboard.Text;

			// Submit
			Submit = new Button { 
				Margin=new Thickness(0),
				Image = "submit.png", 
				BackgroundColor = Color.Gray.MultiplyAlpha(0),
				HorizontalOptions = LayoutOptions.End,
				Text = "Submit",
				ContentLayout = new Button.ButtonContentLayout(Button.ButtonContentLayout.ImagePosition.Top, 0)
			};
			// The finally block re-enables the button on every exit, including the early offline
			// return, which happens before the button is disabled.
			Submit.Clicked += async (object sender, EventArgs args) => {
				try
				{
					// When offline, the handler returns before Validate runs, so no validation
					// error is shown.
					if (!CrossConnectivity.Current.IsConnected)
					{
						await DisplayAlert("Error Submitting", "Your device is not connected at this time.\nPlease check your settings and try again.", "OK");
						return;
					}
					((Button)sender).IsEnabled = false;

					// Validate form.
					if (ViewModel.Validate())
					{
						try
						{
							// Contact CYNENIX.
							var success = await ViewModel.ContactCYNENIX();
							// A false result shows the failure message and leaves the page open so
							// the user can retry; exceptions from the send go to the inner catch
							// instead.
							await DisplayAlert("Confirmation", success ? "Your feedback has been successfully sent." : "Your feedback failed to send.", "OK");

							// Auto pop the page on success.
							if (success)
								await Navigation.PopAsync();
						}
						catch (Exception ex)
						{
							// Notify user of error on failure.
							await DisplayAlert("Error Submitting", ex.Message, "OK");
						}
					}
					else
						await DisplayAlert("Error Submitting", ViewModel.Error, "OK");
				}
				finally
				{
					((Button)sender).IsEnabled = true;
				}
			};

			// ContactMe
			ContactMe = new Switch { HorizontalOptions = LayoutOptions.End };
			ContactMe.SetBinding (Switch.IsToggledProperty, "ContactMe");

			// EmailValidationMessage
			EmailValidationMessage = new Label () {
				TextColor = Color.Red
			};
			// The message text is set only while both conditions hold, the email is invalid and
			// contact is requested; when either stops holding the setter is undone and the label
			// returns to no text.
			var trigger = new MultiTrigger(typeof(Label))
			{
				Conditions =
				{
					new BindingCondition() 
					{
						Binding = new Binding() 
						{
							Path = "IsValid", 
							Source = eVal
						},
						Value = false
					},
					new BindingCondition() 
					{
						Binding = new Binding() 
						{
							Path = "IsToggled", 
							Source = ContactMe
						},
						Value = true
					}
				},

				Setters =
				{
					new Setter
					{
						Property = Label.TextProperty,
						Value = "Please provide a valid email"
					}
				}
			};
			EmailValidationMessage.Triggers.Add(trigger);

			// BusyOverlay
			BusyOverlay = new StackLayout() {
				Children = {
					new ActivityIndicator () {
						Color = Color.White, 
						IsEnabled = true, 
						IsRunning = true, 
						HorizontalOptions = LayoutOptions.CenterAndExpand,
						VerticalOptions = LayoutOptions.CenterAndExpand
					}
				},
				BackgroundColor = Color.FromRgba(0,0,0,0.7)
			};
			// Because the overlay is added after the scroller in the same RelativeLayout, it draws
			// on top of the whole form while IsBusy is true.
			BusyOverlay.SetBinding (StackLayout.IsVisibleProperty, "IsBusy");

			// Every instance of this page uses this contact type, whether or not a missing term
			// was passed.
			ViewModel.ContactType = "ItemNotFound";

			// AttachmentStream
			var thumbnail = new Image { Aspect = Aspect.AspectFit };

			var subject = new Entry ();
			subject.Behaviors.Add (new MaxLengthEntryBehavior () { MaxLength = 100 });
			subject.SetBinding (Entry.TextProperty, "Subject");
			// The subject is set on the view model after the entry is bound, so the entry shows
			// the pre-filled text through the binding.
			if (!string.IsNullOrWhiteSpace(missingTerm))
			{
				ViewModel.Subject = string.Format ("Item not found - {0}", missingTerm);
			}

			// Filename
			var filename = new Label ();
			filename.SetBinding (Label.TextProperty, "AttachmentName");
			// The file name label uses the NOT converter while the attach button uses the plain
			// one, so with a blank name only Attach shows, and with a name the label and Remove
			// show.
			filename.SetBinding (Label.IsVisibleProperty, new Binding() { Path = "AttachmentName", Source = ViewModel, Converter = new IsNOTNullOrWhiteSpaceToBoolConverter() });

			// Attach
			var attach = new Button { 
				Margin=new Thickness(0),
				Image = "attach.png", 
				BackgroundColor = Color.Gray.MultiplyAlpha(0),
				HorizontalOptions = LayoutOptions.Start,
				Text = "Attach",
				ContentLayout = new Button.ButtonContentLayout(Button.ButtonContentLayout.ImagePosition.Top, 0)
			};
			attach.SetBinding (Button.IsVisibleProperty, new Binding() { Path = "AttachmentName", Source = ViewModel, Converter = new IsNullOrWhiteSpaceToBoolConverter() });
			attach.Triggers.Add(new DataTrigger(typeof(Button))
			{
				Binding = new Binding() { Path = "AttachmentName", Source = ViewModel, Converter = new IsNullOrWhiteSpaceToBoolConverter()},
				Value = true,
				Setters = { 
					new Setter { Property = Button.ImageProperty, Value = "attach.png"}
				}
			});

			// Remove
			var remove = new Button { 
				Margin=new Thickness(0),
				Image = "trash.png", 
				BackgroundColor = Color.Gray.MultiplyAlpha(0),
				HorizontalOptions = LayoutOptions.Start,
				Text = "Remove",
				ContentLayout = new Button.ButtonContentLayout(Button.ButtonContentLayout.ImagePosition.Top, 0)
			};
			remove.SetBinding (Button.IsVisibleProperty, new Binding() { Path = "AttachmentName", Source = ViewModel, Converter = new IsNOTNullOrWhiteSpaceToBoolConverter() });
			remove.Clicked += (object sender, EventArgs args) => {
				// Clearing the name flips visibility back to the Attach button; the thumbnail
				// source is reset so the old image disappears.
				ViewModel.AttachmentName = null;
				ViewModel.AttachmentStream = null;
				thumbnail.Source = null;
			};

			attach.Clicked += async (object sender, EventArgs args) => 
			{
				// Declared outside the try so the finally block can dispose it whichever way the
				// handler exits.
				Plugin.Media.Abstractions.MediaFile media = null;
				try
				{
					((Button)sender).IsEnabled = false;
					// If initialization fails the handler returns early, and finally still
					// re-enables the button.
					var success = await Plugin.Media.CrossMedia.Current.Initialize ();
					if (!success) 
					{
						await DisplayAlert("Error", "Could not access camera or photo library", "OK");
						return;
					}

					// Prompt for source.
					var src = "None";
					// The source prompt is shown only when camera capture and library picking are
					// both possible; otherwise src stays "None" and the next block picks whichever
					// source exists.
					if (Plugin.Media.CrossMedia.Current.IsCameraAvailable && Plugin.Media.CrossMedia.Current.IsTakePhotoSupported && Plugin.Media.CrossMedia.Current.IsPickPhotoSupported)
						src = await DisplayActionSheet ("Pick image source", "Cancel", null, "Camera", "Photo library");

					// Ignore user cancel.
					if (src == null || src == "Cancel")
						return;
					
					// Prompt for image.
					if (Plugin.Media.CrossMedia.Current.IsCameraAvailable && Plugin.Media.CrossMedia.Current.IsTakePhotoSupported && src != "Photo library")
						media = await Plugin.Media.CrossMedia.Current.TakePhotoAsync (new Plugin.Media.Abstractions.StoreCameraMediaOptions { SaveToAlbum = true });
					else if (Plugin.Media.CrossMedia.Current.IsPickPhotoSupported)
						media = await Plugin.Media.CrossMedia.Current.PickPhotoAsync ();
					else
					{
						await DisplayAlert("No Media", "Not possible to take a photo or pick on from library. Either not supported on device or not allowed.", "OK");
						return;
					}
						
					// The plugin returns null when the user backs out of the camera or picker,
					// leaving any previous attachment untouched.
					if (media == null)
						return;

					// Resize.
					var bytes = Xamarin.Forms.DependencyService.Get<IImageUtil> ().ResizeImage (media.Path, 1024, 0);

					// Get bytes and fileaname.
					ViewModel.AttachmentStream = new System.IO.MemoryStream (bytes);
					// The name is set after the stream, so when its bindings switch the visible
					// buttons the stream is already in place.
					ViewModel.AttachmentName = System.IO.Path.GetFileName (media.Path);

					// Capture bytes for thumbnail.
					thumbnail.Source = ImageSource.FromStream (() => ViewModel.AttachmentStream);
				}
				catch (Exception ex)
				{
					await DisplayAlert("Error Attaching", ex.Message, "OK");
				}
				finally
				{
					((Button)sender).IsEnabled = true;
					// The resized bytes are already held in memory, so the media file object can
					// be disposed on every exit path.
					if (media != null)
						media.Dispose ();
				}
			};

			// Attach, Remove and Submit share one row; since Attach and Remove are never visible
			// together, two buttons show at a time.
			var attachmentActions = new StackLayout () {
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.End,
				Children = { attach, remove, Submit }
			};

			// Layout
			var grid = new Grid {
				RowSpacing = 2,
				ColumnSpacing = 0,
				Padding=new Thickness(0,5,0,0),

				ColumnDefinitions = {
					new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) }
				},
				RowDefinitions = {
					new RowDefinition{ Height = new GridLength (1, GridUnitType.Auto)},
					new RowDefinition{ Height = new GridLength (1, GridUnitType.Auto)},
					new RowDefinition{ Height = new GridLength (1, GridUnitType.Auto)},
					new RowDefinition{ Height = new GridLength (1, GridUnitType.Auto)},
					new RowDefinition{ Height = new GridLength (1, GridUnitType.Auto)},
					new RowDefinition{ Height = new GridLength (1, GridUnitType.Auto)},
					new RowDefinition{ Height = new GridLength (1, GridUnitType.Star)},
					new RowDefinition{ Height = new GridLength (1, GridUnitType.Auto)},
					new RowDefinition{ Height = new GridLength (1, GridUnitType.Auto)}
				}
			};

			// Each Children.Add uses row++, so the order of these adds must match RowDefinitions.
			// The seventh add (Comments, row 6) lands on the only Star row, so the editor takes
			// the spare height; the attachment's file name takes the ninth row.
			int col = 0, row =0;

			// FillAndExpand lets the entry take the width left beside its label.
			Name.HorizontalOptions = LayoutOptions.FillAndExpand;
			grid.Children.Add (new StackLayout() {
				Orientation = StackOrientation.Horizontal,
				Children = {
					new Label () { Text = "Name", VerticalTextAlignment = TextAlignment.Center },
					Name
				}
			}, col, row++);

			Email.HorizontalOptions = LayoutOptions.FillAndExpand;
			grid.Children.Add (new StackLayout() {
				Orientation = StackOrientation.Horizontal,
				Children = {
					new Label () { Text = "Email", VerticalTextAlignment = TextAlignment.Center },
					Email
				}
			}
				, col, row++);
			// This row is empty until the trigger sets text, so the row collapses to the label's
			// empty height.
			EmailValidationMessage.HorizontalOptions = LayoutOptions.FillAndExpand;
			grid.Children.Add (EmailValidationMessage, col, row++);

			ContactMe.HorizontalOptions = LayoutOptions.End;
			grid.Children.Add (new StackLayout() {
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Children = {
					new Label () { Text = "Request contact from CYNENIX?", VerticalTextAlignment = TextAlignment.Center },
					ContactMe
				}
			}
				, col, row++);

			subject.HorizontalOptions = LayoutOptions.FillAndExpand;
			grid.Children.Add (new StackLayout() {
				Orientation = StackOrientation.Horizontal,
				Children = {
					new Label () { Text = "Subject", VerticalTextAlignment = TextAlignment.Center },
					subject
				}
			}
				, col, row++);
			// This label sits on its own row above the editor rather than beside it, so the editor
			// can use the full width.
			grid.Children.Add (new Label () { Text = "Comments / Questions", VerticalTextAlignment = TextAlignment.Center }, col, row++);
			Comments.HorizontalOptions = LayoutOptions.FillAndExpand;
			grid.Children.Add (Comments, col, row++);
			// The actions bar is pinned at 0,0 with the panel's full width; the thumbnail's null x
			// and y place it at the origin, and its width and height both follow the bar's height,
			// giving a square image over the bar's left side. The right margin is 15 on iOS and 0
			// elsewhere.
			var imagePanel = new RelativeLayout { 
				Margin=new Thickness(15,0,Device.OnPlatform(15, 0, 0),0), 
				Children = {
					{ attachmentActions, Constraint.Constant(0), Constraint.Constant(0), Constraint.RelativeToParent(parent => parent.Width)},
					{ thumbnail, null, null, Constraint.RelativeToView(attachmentActions, (parent, sibling) => sibling.Height), Constraint.RelativeToView(attachmentActions, (parent, sibling) => sibling.Height)}
				}
			};
			// Start alignment keeps the panel from being stretched past its measured width.
			imagePanel.HorizontalOptions = LayoutOptions.Start;
			grid.Children.Add (imagePanel, col, row++);
			// The file name takes the last Auto row, under the attachment panel.
			grid.Children.Add (filename, col, row++);

			var scroller = new ScrollView { 
				Content = grid
			};

			var layout = new RelativeLayout ();
			// A left offset of 5 and a width of parent width minus 10 leave a 5-unit margin on
			// each side; the null y places the scroller at the top.
			layout.Children.Add (scroller, 
				Constraint.Constant (5), // Fudge for android
				null, // Ignore
				Constraint.RelativeToParent(parent=>parent.Width - 10), // Fudge for android
				Constraint.RelativeToParent(parent=>parent.Height)
			);
			// Null x and y put the overlay at the origin, and its size tracks the parent so it
			// covers the whole page.
			layout.Children.Add (BusyOverlay, 
				null, // Ignore
				null, // Ignore
				Constraint.RelativeToParent(parent=>parent.Width),
				Constraint.RelativeToParent(parent=>parent.Height)
			);

			// The RelativeLayout becomes the page content, holding the scrolling form with the
			// overlay above it.
			Content = layout;
		}
	}
}
