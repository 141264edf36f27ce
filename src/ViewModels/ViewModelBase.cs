using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BrareLix.ViewModels
{
	public class ViewModelBase : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		readonly List<string> errors = new List<string>();
		bool isBusy;

		public bool IsBusy
		{
			get { return isBusy; }
			set { SetField(ref isBusy, value, "IsBusy"); }
		}

		/// <summary>True while no validation message is recorded.</summary>
		public bool IsValid => errors.Count == 0;

		/// <summary>The recorded validation messages, one a line.</summary>
		public string Error => string.Join(Environment.NewLine, errors);

		protected void SetField<T>(ref T field, T value, string propertyName)
		{
			if (EqualityComparer<T>.Default.Equals(field, value))
				return;
			field = value;
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		public virtual bool Validate()
		{
			return IsValid;
		}

		/// <summary>Records the message while the rule fails, and drops it once the rule holds.</summary>
		protected void ValidateProperty(Func<bool> rule, string message)
		{
			errors.Remove(message);
			if (!rule())
				errors.Add(message);
		}
	}
}
