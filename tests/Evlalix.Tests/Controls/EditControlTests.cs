/*
 * Exercises the project's WinForms edit controls and helpers on shown forms. It covers text
 * conversion and the min-length error applied when focus leaves a TextEditEx, nulls written back
 * through data bindings when editors are emptied, DateEditEx handling of minimum and out-of-range
 * dates, caption placement and colors in the layout containers, and ValidationHelper's emptiness,
 * date-order and image checks. The Leave helper drives each editor the way a user would: focus in,
 * type, and move focus to the form's single Button. Tests that use it therefore need a shown form
 * holding exactly one Button.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using EVLALIX.Controls.Containers;
using EVLALIX.Controls.EditControls;
using EVLALIX.Controls.Helpers;
using Xunit;

namespace Evlalix.Tests.Controls
{
    [Collection("WinForms")]
    public class EditControlTests
    {
        /// <summary>
        /// Gives edit focus, sets its text, then moves focus to the form's only Button so the
        /// editor's leave-time processing runs, and returns the text as that processing left it.
        /// Single() throws if the form holds no Button or more than one.
        /// </summary>
        static string Leave(Form form, TextEdit edit, string text)
        {
            form.ActiveControl = edit;
            edit.Text = text;
            form.ActiveControl = form.Controls.OfType<Button>().Single();
            return edit.Text;
        }

        [Fact]
        public void TextEditExConvertsAlphabetCasingAndDigitsOnLeave()
        {
            var edit = new TextEditEx { CharacterCasing = EVLALIX.Controls.Enums.CharacterCasing.FirstUpperOthersLower };
            var form = new Form();
            form.Controls.Add(edit);
            form.Controls.Add(new Button { Top = 40 });
            using (form)
            {
                // The form is shown before any focus change, so the controls have handles and
                // moving ActiveControl raises their focus events.
                form.Show();
                // Under the default input type the assertion expects Latin letters to come out
                // Cyrillic, the digit to be dropped and only the first letter to be capitalized:
                // "privet2" becomes "Привет".
                Assert.Equal("Привет", Leave(form, edit, "privet2"));
                edit.InputType = EVLALIX.Controls.Enums.TextInputType.Latin;
                edit.AllowInputDigit = true;
                // With Latin input and digits allowed, the conversion runs the other way:
                // "ПРИВЕТ2" becomes "Privet2", keeping the digit and still applying first-upper
                // casing.
                Assert.Equal("Privet2", Leave(form, edit, "ПРИВЕТ2"));
                edit.MinLength = 5;
                // A MinLength of 5 leaves the three-letter text unchanged but flags the editor
                // through HasError.
                Assert.Equal("abc", Leave(form, edit, "abc"));
                Assert.True(edit.HasError);
            }
        }

        public class Card
        {
            public string Code { get; set; }
            /// <summary>
            /// Starts at today rather than null, so the test can see the emptied date editor
            /// overwrite it with null.
            /// </summary>
            public DateTime? Until { get; set; } = DateTime.Today;
        }

        [Fact]
        public void EmptiedEditorsWriteNullToPropertiesBoundAfterTheyArePlaced()
        {
            var card = new Card();
            var code = new TextEditEx();
            var until = new DateEditEx { Top = 30 };
            var form = new Form();
            form.Controls.AddRange(new Control[] { code, until, new Button { Top = 60 } });
            using (form)
            {
                form.Show();
                // Bindings are added only after the form is shown, when the editors are already
                // placed; the true argument turns on formatting for the binding.
                code.DataBindings.Add("EditValue", card, "Code", true);
                until.DataBindings.Add("EditValue", card, "Until", true);
                Leave(form, code, "");
                // An emptied text editor must not keep focus: ActiveControl ending on the Button
                // shows that validation let focus leave.
                Assert.IsType<Button>(form.ActiveControl);
                Leave(form, until, "");
                // Clearing the date editor writes null back to Until, replacing today's date.
                Assert.Null(card.Until);
                Assert.IsType<Button>(form.ActiveControl);
            }
        }

        [Fact]
        public void DateEditExClearsMinValueAndRejectsDatesBeforeSqlMinDate()
        {
            var edit = new DateEditEx();
            edit.EditValue = DateTime.MinValue;
            // DateTime.MinValue is stored but read back as null through EditValueNullable.
            Assert.Null(edit.EditValueNullable);
            edit.EditValue = DBNull.Value;
            // DBNull stays as the raw EditValue while the nullable view still reports null.
            Assert.Equal(DBNull.Value, edit.EditValue);
            Assert.Null(edit.EditValueNullable);
            edit.Text = new DateTime(1700, 5, 1).ToString("d");
            // A date in 1700 is typed in the culture's short format and rejected, leaving
            // EditValue null, as the test name says for dates before the SQL minimum.
            Assert.Null(edit.EditValue);
            edit.Text = new DateTime(2020, 5, 1).ToString("d");
            Assert.Equal(new DateTime(2020, 5, 1), edit.EditValueNullable);
        }

        [Fact]
        public void LayoutContainersPlaceItemsWithGrayCaptions()
        {
            var layout = new DataLayoutControlEx { Width = 400 };
            var edit = new TextEdit();
            layout.Root.Items.Add(new LayoutControlItem { Control = edit, Text = "Имя:", TextSize = new Size(60, 13), Location = new Point(10, 10), Size = new Size(300, 20) });
            using (ListViewTests.Show(layout))
            {
                layout.PerformLayout();
                // The caption takes 60 pixels plus a 5-pixel gap: 10 + 60 + 5 = 75 for X, and the
                // width is 310 − 75 = 235, so the editor fills the rest of the 300-wide item.
                Assert.Equal(new Rectangle(75, 10, 235, edit.Height), edit.Bounds);
                var caption = layout.Controls.OfType<Label>().Single();
                Assert.Equal(Color.Gray, caption.ForeColor);
                layout.Root.AppearanceItemCaption.ForeColor = Color.Red;
                layout.BindingContext = new BindingContext();
                // Assigning a BindingContext makes the container re-apply gray captions,
                // overriding the red set just before.
                Assert.Equal(Color.Gray, layout.Root.AppearanceItemCaption.ForeColor);
                Assert.Equal(Color.White, new LayoutControlEx().BackColor);
            }
        }

        [Fact]
        public void ValidationHelperMarksEmptyRequiredFields()
        {
            Assert.True(ValidationHelper.IsNullOrEmpty(new TextEdit()));
            Assert.False(ValidationHelper.IsNullOrEmpty(new TextEdit { Text = "x" }));
            Assert.True(ValidationHelper.IsNullOrEmpty(new DateEdit()));
            Assert.False(ValidationHelper.IsNullOrEmpty(new DateEdit { DateTime = DateTime.Today }));
            Assert.True(ValidationHelper.IsNullOrEmpty(new SpinEdit()));
            Assert.True(ValidationHelper.IsNullOrEmpty(new LookUpEdit()));
            // Plain controls with no value count as empty, and so does a Panel, which has no
            // editor value at all.
            Assert.True(ValidationHelper.IsNullOrEmpty(new Panel()));
            // An end date one day before the start date is reported as incorrect.
            Assert.True(ValidationHelper.IsIncorrectEndDate(new DateEdit { DateTime = DateTime.Today }, new DateEdit { DateTime = DateTime.Today.AddDays(-1) }));
            var photo = new PictureBox { Tag = false };
            using (ListViewTests.Show(photo))
            {
                Assert.True(ValidationHelper.CheckLoadedImage(photo));
                ValidationHelper.ClearErrors();
                // After ClearErrors, the parent must hold no visible control other than the
                // picture, so any error marker the check showed is gone.
                Assert.DoesNotContain(photo.Parent.Controls.Cast<Control>(), c => c != photo && c.Visible);
            }
        }
    }
}
