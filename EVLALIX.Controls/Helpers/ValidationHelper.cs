/*
 * Checks the values of WinForms and DevExpress editors and marks failing controls through one
 * shared error provider. Every check returns true when the value fails, not when it passes. Most
 * checks clear all markers first, so after several checks in a row only the markers set by the
 * last check stay visible. Date checks treat year 1 as an unset date, and one overload reports
 * through a message box instead of a marker.
 */
using EVLALIX.Controls.EditControls;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraRichEdit;
using System;
using System.Windows.Forms;

namespace EVLALIX.Controls.Helpers
{
	public class ValidationHelper
	{
		/// <summary>
		/// Shared by every caller, so ClearErrors removes markers on all controls, not just the one
		/// being checked.
		/// </summary>
		private static DXErrorProvider errorProvider = new DXErrorProvider();

		/// <summary>
		/// ButtonEdit, SpinEdit and LookUpEdit derive from TextEdit, so they must be tested before
		/// the general TextEdit branch or they would get the plain text check.
		/// </summary>
		public static bool IsNullOrEmpty(System.Windows.Forms.Control control)
		{
			// Runs the editor's own validation before any check below reads its value.
			if (control is BaseEdit)
			{
				(control as BaseEdit).DoValidate();
			}
			errorProvider.ClearErrors();
			if (control is TextEditEx)
			{
				return (control as TextEditEx).HasError;
			}
			if (control is LookUpEdit)
			{
				// ItemIndex -1 means no row is selected.
				if (((LookUpEdit)control).ItemIndex == -1)
				{
					errorProvider.SetError(control, "Поле не заполнено!");
					return true;
				}
				return false;
			}
			if (control is SpinEdit)
			{
				// Zero and negatives fail, while 0.5 passes.
				if (((SpinEdit)control).Value <= 0.0m)
				{
					errorProvider.SetError(control, "Значение должно быть больше нуля!");
					return true;
				}
				return false;
			}
			if (control is ButtonEdit)
			{
				// A data-bound editor can hold either null or DBNull, and both count as empty.
				if (((TextEdit)control).EditValue == DBNull.Value || ((TextEdit)control).EditValue == null)
				{
					errorProvider.SetError(control, "Поле не заполнено!");
					return true;
				}
				return false;
			}
			if (control is TextEdit || control is RichEditControl)
			{
				if (string.IsNullOrWhiteSpace(control.Text))
				{
					errorProvider.SetError(control, "Поле не заполнено!");
					return true;
				}
				return false;
			}
			// A control of any type not listed above always fails.
			errorProvider.SetError(control, $"Тип контрола {control.GetType().Name} не добавлен в список проверяемых контролов!");
			return true;
		}

		/// <summary>
		/// Returns true whichever branch runs; ShowError picks between marking the control and
		/// clearing all markers.
		/// </summary>
		public static bool Validate(bool ShowError, System.Windows.Forms.Control control, string message = null)
		{
			if (message == null)
			{
				message = "Неправильное значение";
			}
			if (ShowError)
			{
				errorProvider.SetError(control, message);
			}
			else
			{
				errorProvider.ClearErrors();
			}
			return true;
		}

		public static bool IsCorrectBirthday(DateEdit dateEdit, int minAge = 16)
		{
			ClearErrors();
			DateTime birthday = dateEdit.DateTime;
			DateTime today = DateTime.Today;
			// If the birthday falls one day later in the year than today and the year difference
			// is 16, AddYears(-16) lands before the birthday, so age drops to 15 and the default
			// check fails.
			int age = today.Year - birthday.Year;
			if (birthday > today.AddYears(-age))
			{
				age--;
			}
			if (age < minAge)
			{
				errorProvider.SetError(dateEdit, $"Возраст должен быть больше {minAge}!");
				return true;
			}
			return false;
		}

		public static bool IsIncorrectEndDate(DateEdit beginDateEdit, DateEdit endDateEdit, string message = null)
		{
			bool val = false;
			if (message == null)
			{
				message = $"Дата должна быть больше или равно \"{beginDateEdit.DateTime:d}\"!";
			}
			// The && skips the second check when the begin date is filled, and true here means
			// both fields are empty.
			val = IsNullOrEmpty(beginDateEdit) && IsNullOrEmpty(endDateEdit);
			if (!val)
			{
				val = IsIncorrectEndDate(beginDateEdit.DateTime, endDateEdit.DateTime);
				if (val)
				{
					errorProvider.SetError(endDateEdit, message);
				}
			}
			return val;
		}

		public static bool IsIncorrectEndDate(DateTime beginDate, DateEdit endDateEdit, string message = null)
		{
			bool val = false;
			if (message == null)
			{
				message = $"Дата должна быть больше или равно \"{beginDate:d}\"!";
			}
			val = IsNullOrEmpty(endDateEdit);
			if (!val)
			{
				val = IsIncorrectEndDate(beginDate, endDateEdit.DateTime);
				if (val)
				{
					errorProvider.SetError(endDateEdit, message);
				}
			}
			return val;
		}

		public static bool IsIncorrectEndDate(DateTime beginDate, DateTime endDate, string message = null)
		{
			if (message == null)
			{
				message = $"Вторая дата должна быть больше или равно \"{beginDate:d}\"!";
			}
			bool flag = IsIncorrectEndDate(beginDate, endDate);
			if (flag)
			{
				// This overload has no control to mark, so it shows a message box instead.
				MessageHelper.ShowInformationMessageBox(message);
			}
			return flag;
		}

		private static bool IsIncorrectEndDate(DateTime beginDate, DateTime endDate)
		{
			// An empty DateEdit reports DateTime.MinValue, whose year is 1, so an unset end date
			// never fails. Equal dates pass.
			if (endDate.Year != 1 && beginDate > endDate)
			{
				return true;
			}
			return false;
		}

		public static bool CheckLoadedImage(PictureBox pictureBox)
		{
			// Tag must hold a boxed bool, or this cast throws.
			if (!(bool)pictureBox.Tag)
			{
				errorProvider.SetError(pictureBox, "Пожалуйста, загрузите фото!");
				return true;
			}
			return false;
		}

		/// <summary>
		/// Follows ActiveControl down through nested containers and validates each focused editor
		/// on the way. The loop stops at the first control that is not a ContainerControl.
		/// </summary>
		public static void DoValidateEditControls(System.Windows.Forms.Control containerControl)
		{
			ContainerControl container = containerControl as ContainerControl;
			while (container != null)
			{
				containerControl = container.ActiveControl;
				container = (containerControl as ContainerControl);
				if (containerControl is BaseEdit)
				{
					DoValidateEditControl(containerControl as BaseEdit);
				}
				else if (containerControl is TextBoxMaskBox)
				{
					// A mask box is an editor's inner text box, and OwnerEdit leads back to that
					// editor.
					DoValidateEditControl((containerControl as TextBoxMaskBox).OwnerEdit);
				}
			}
		}

		public static void DoValidateEditControl(BaseEdit control)
		{
			if (control != null)
			{
				control.DoValidate();
			}
		}

		public static void SetError(System.Windows.Forms.Control control, string message)
		{
			errorProvider.SetError(control, message);
		}

		public static void ClearErrors()
		{
			errorProvider.ClearErrors();
		}

		public static bool CheckTextLength(System.Windows.Forms.Control control, int minLength, string trimChar = "_", bool trimOnlyEnd = true, int? maxLength = default(int?))
		{
			errorProvider.ClearErrors();
			if (control != null)
			{
				string value = control.Text.Trim();
				if (trimOnlyEnd)
				{
					// With the default "_", mask input "12__" becomes "12", which has length 2.
					value = value.TrimEnd(trimChar.ToCharArray());
				}
				else
				{
					value = value.Trim(trimChar.ToCharArray());
				}
				if (value.Length < minLength)
				{
					errorProvider.SetError(control, $"Минимальная длина текста должна состоять не менее {minLength} символов!");
					return true;
				}
				if (maxLength.HasValue && value.Length > maxLength.Value)
				{
					errorProvider.SetError(control, $"Максимальная длина текста должна состоять не более {maxLength} символов!");
					return true;
				}
				return false;
			}
			// A null control counts as failing.
			return true;
		}

		/// <summary>
		/// Gives the same result as passing control.Text to the string overload.
		/// </summary>
		public static string TextCapitalLetters(BaseEdit control)
		{
			string text = control.Text;
			if (string.IsNullOrEmpty(text))
			{
				return text;
			}
			if (text.Length > 1)
			{
				return TextCapitalLetters(text);
			}
			return text.ToUpper();
		}

		public static string TextCapitalLetters(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return text;
			}
			if (text.Length > 1)
			{
				// "hELLO" becomes "Hello", and case mapping follows the current culture.
				return $"{text[0].ToString().ToUpper()}{text.Substring(1).ToLower()}";
			}
			return text.ToUpper();
		}
	}
}
