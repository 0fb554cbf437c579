/*
 * Wraps XtraMessageBox in static helpers for information, yes/no, yes/no/cancel, warning and error
 * dialogs, each with a fixed caption and icon. Each kind has a string overload that shows the box,
 * plus Messages and Enum overloads that turn the value into text with ToDescription or
 * GetEnumDescription and pass it to that string overload. ShowResult instead calls XtraMessageBox
 * directly, choosing the icon from an ActionResult and returning whether it succeeded.
 */
using EVLALIX.Library.Enums;
using EVLALIX.Library.SystemModels;
using DevExpress.XtraEditors;
using System;
using System.Windows.Forms;

namespace EVLALIX.Controls.Helpers
{
    /// <summary>
    /// Has only static members, so callers use it without creating an instance.
    /// </summary>
    public class MessageHelper
    {
        public static void ShowInformationMessageBox(string message)
        {
            XtraMessageBox.Show(message, "Информация", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Shows the text from GetEnumDescription rather than the enum name.
        /// </summary>
        public static void ShowInformationMessageBox(Enum enumValue)
        {
            ShowInformationMessageBox(enumValue.GetEnumDescription());
        }

        public static void ShowInformationMessageBox(Messages message)
        {
            // Text comes from ToDescription, while the Enum overloads use GetEnumDescription.
            ShowInformationMessageBox(message.ToDescription());
        }

        public static bool ShowQuestionMessageBox(string message)
        {
            // Any result other than Yes yields false, so callers treat No the same as a dismissed
            // box.
            return XtraMessageBox.Show(message, "Подтверждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        public static bool ShowQuestionMessageBox(Messages message)
        {
            return ShowQuestionMessageBox(message.ToDescription());
        }

        public static bool ShowQuestionMessageBox(Enum enumValue)
        {
            return ShowQuestionMessageBox(enumValue.GetEnumDescription());
        }

        /// <summary>
        /// Returns the raw DialogResult, so callers can tell Cancel from No.
        /// </summary>
        public static DialogResult ShowQuestionWithCancelMessageBox(string message)
        {
            return XtraMessageBox.Show(message, "Подтверждение", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        }

        public static DialogResult ShowQuestionWithCancelMessageBox(Messages message)
        {
            return ShowQuestionWithCancelMessageBox(message.ToDescription());
        }

        public static DialogResult ShowQuestionWithCancelMessageBox(Enum enumValue)
        {
            return ShowQuestionWithCancelMessageBox(enumValue.GetEnumDescription());
        }

        public static void ShowWarningMessageBox(string message)
        {
            // The caption is shared by the string, Messages and Enum warning overloads.
            XtraMessageBox.Show(message, "Предупреждения", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static void ShowWarningMessageBox(Messages message)
        {
            ShowWarningMessageBox(message.ToDescription());
        }

        public static void ShowWarningMessageBox(Enum enumValue)
        {
            ShowWarningMessageBox(enumValue.GetEnumDescription());
        }

        public static void ShowErrorMessageBox(string message)
        {
            // Uses the warning icon, not the error icon.
            XtraMessageBox.Show(message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static void ShowErrorMessageBox(Messages message)
        {
            // Goes through the string overload, so it also gets the warning icon and the "Ошибка"
            // caption.
            ShowErrorMessageBox(message.ToDescription());
        }

        public static void ShowErrorMessageBox(Enum enumValue)
        {
            ShowErrorMessageBox(enumValue.GetEnumDescription());
        }

        public static void ShowError(Exception error)
        {
            // Shows only the exception's Message, without stack trace or inner exceptions; unlike
            // ErrorHelper.Error it saves nothing and takes no screenshot.
            ShowErrorMessageBox(error.Message);
        }

        /// <summary>
        /// Warns on any non-success result using its Description, titled with the result's
        /// description; on success it shows a message only when asked. For null, shows "!" and
        /// returns false.
        /// </summary>
        public static bool ShowResult(ActionResult actionResult, bool showSuccessMessage = false)
        {
            // Checked before any member is read, because Description and Result would throw on
            // null. Example: a successful result with showSuccessMessage left false shows no box
            // and returns true.
            if (actionResult == null)
            {
                // Routed through ShowErrorMessageBox, so the box has the "Ошибка" caption and the
                // warning icon.
                ShowErrorMessageBox("!");
                return false;
            }
            else if (actionResult != ActionResults.Success)
                XtraMessageBox.Show(actionResult.Description, actionResult.Result.ToDescription(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            else if (showSuccessMessage)
                XtraMessageBox.Show(actionResult.Description, actionResult.Result.ToDescription(), MessageBoxButtons.OK, MessageBoxIcon.Information);

            // This compares the Result property, while the warning branch above compares the whole
            // object.
            return actionResult.Result == ActionResults.Success;
        }
    }
}
