namespace CyviVia.ManagementSuite.Controls.Extensions
{
    using System;

    /// <summary>
    /// Source of the Tag binding that SetValidation makes: while ShowErrorMessage is set, writing
    /// ValidationError throws the message, which the binding shows as a validation error.
    /// </summary>
    public class CustomValidation
    {
        private string message;
        private object validationError;

        public CustomValidation(string message)
        {
            this.message = message;
        }

        public bool ShowErrorMessage { get; set; }

        public object ValidationError
        {
            get { return validationError; }
            set
            {
                if (ShowErrorMessage)
                {
                    throw new Exception(message);
                }
                validationError = value;
            }
        }
    }
}
