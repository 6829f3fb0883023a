/*
 * Maps error messages to fixed English text and shows them in a modal message box titled with the
 * application name, with an icon picked from the error level.
 */
using System.Windows.Forms;
using Torrimex.Navsuite.Common.Enumerations;

namespace Torrimex.Navsuite.Applications.Common
{
    [System.Reflection.Obfuscation(Feature = "renaming")]
    public enum ErrorLevel
    {
        Information,
        Warning,
        Error
    }
    [System.Reflection.Obfuscation(Feature = "renaming")]
    public enum ErrorMessage
    {
        DVDDecoderUnavailable,
        DVDNotPresent,
        CDMusicNotPresent,
        DVDPresent
    }
    public class ErrorMessages
	{
        public static void DisplayMessage(ApplicationType appType, ErrorMessage errMessage, ErrorLevel errLevel)
        {
            // The text is fixed English and is not passed through translation.
            string errorString = ReturnErrorText(errMessage);
            // Error is the starting icon, so a level outside the three handled cases still shows
            // as an error.
            MessageBoxIcon icon = MessageBoxIcon.Error;

            switch (errLevel)
            {
                case ErrorLevel.Error:
                    icon = MessageBoxIcon.Error;
                    break;
                case ErrorLevel.Information:
                    icon = MessageBoxIcon.Information;
                    break;
                case ErrorLevel.Warning:
                    icon = MessageBoxIcon.Warning;
                    break;
            }
            // The application type's enum name is used as the caption.
            MessageBox.Show(null, errorString, appType.ToString(), MessageBoxButtons.OK, icon);
        }

        public static string ReturnErrorText(ErrorMessage errMessage)
        {
            // Any message value without a case below keeps this default text.
            string errorString = "An unspecified error has occured";
            switch (errMessage)
            {
                case ErrorMessage.DVDDecoderUnavailable:
                    errorString = "There are no support DVD Decoders installed on the system";
                    break;
                case ErrorMessage.DVDNotPresent:
                    errorString = "Please insert a DVD into the DVD ROM Drive";
                    break;
                case ErrorMessage.CDMusicNotPresent:
                    errorString = "Please insert a  music CD into the CDRom drive";
                    break;
                case ErrorMessage.DVDPresent:
                    errorString = "DVD present in the CDRom. Please insert music  CD into the CDRom";
                    break;
            }
            return errorString;

        }
	}
}
