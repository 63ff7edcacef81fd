using System;
using GalaSoft.MvvmLight;

namespace SAM.Client.UI.ViewModel
{
    /// <summary>
    /// The ViewModel for the DatePicker user control.
    /// </summary>
    public class DatePickerViewModel : ViewModelBase
    {
        /// <summary>
        /// The DatePicked property's name.
        /// </summary>
        public string DatePickedPropertyName = "DatePicked";
        /// <summary>
        /// The default is the local time when the view model is created, including the time of day,
        /// not just the date.
        /// </summary>
        private DateTime datePicked = DateTime.Now;

        /// <summary>
        /// Gets or sets the DatePicked property.
        /// </summary>
        public DateTime DatePicked
        {
            get
            {
                return datePicked;
            }

            set
            {
                if (datePicked == value)
                {
                    return;
                }

                datePicked = value;
                RaisePropertyChanged(DatePickedPropertyName);
            }
        }
    }
}
