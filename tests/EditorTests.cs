/*
 * Drives the LevelEditor form through reflection. It calls private menu and mouse handlers and
 * reads private fields, while a WinForms timer answers the modal dialogs those handlers open. One
 * test paints cells and sets the block type, power-up, skin, music and finish points. It then
 * saves, starts a new level and reopens the file, and compares what comes back. Another test
 * checks that the Help window shows its file's text. Get and All are internal, so WebServiceTests
 * uses them too.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Arkanoid.Tests
{
	public class EditorTests
	{
		/// <summary>
		/// Reads a non-public instance field of the control's runtime type. A misspelt name makes
		/// GetField return null, so GetValue then throws NullReferenceException.
		/// </summary>
		internal static object Get(Control c, string field)
		{
			return c.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(c);
		}

		/// <summary>
		/// Any exception the handler throws reaches the test wrapped in a
		/// TargetInvocationException.
		/// </summary>
		static void Call(Control c, string method, params object[] args)
		{
			c.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, args);
		}

		/// <summary>
		/// Yields every descendant of c, but not c itself. A child's own descendants come before
		/// the child.
		/// </summary>
		internal static IEnumerable<Control> All(Control c)
		{
			foreach (Control child in c.Controls)
				foreach (Control x in All(child).Concat(new[] { child }))
					yield return x;
		}

		/// <summary>
		/// Runs a menu handler while a timer answers its modal dialogs: a file dialog gets the file
		/// and its Open/Save button, a message box is closed.
		/// </summary>
		static void Answered(LevelEditor ed, string handler, string file)
		{
			// A Forms timer ticks through the message loop. The modal dialog's own loop keeps
			// pumping that loop while Call below is blocked, so the timer can reach the dialog.
			Timer t = new Timer { Interval = 100 };
			t.Tick += delegate
			{
				Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Modal);
				// The test takes a modal form that has an editable combo box to be a file dialog,
				// and that box to hold the file name.
				ComboBox name = f == null ? null : All(f).OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
				if (name != null)
				{
					name.Text = file;
					// First throws if the dialog has no Open or Save button, which fails the test.
					All(f).OfType<Button>().First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
				}
				else if (f != null)
					f.Close();
			};
			t.Start();
			// The handler runs synchronously with a null sender, like a menu click. It returns
			// only after its dialogs are answered.
			Call(ed, handler, null, EventArgs.Empty);
			// Stopped so that later ticks don't close forms opened by other code.
			t.Stop();
		}

		/// <summary>
		/// Presses (or with a button held, moves over) the level panel's cell (x, y).
		/// </summary>
		static void Mouse(LevelEditor ed, MouseButtons button, int x, int y)
		{
			// The test takes a cell to be 22 by 12 pixels and presses 5 pixels in from its corner.
			// For example, cell (3, 2) is pressed at (71, 29).
			Call(ed, "PanelLevel_MouseDown", null, new MouseEventArgs(button, 1, 22 * x + 5, 12 * y + 5, 0));
		}

		[Fact]
		public void PaintedLevelIsSavedAndOpenedTheSame()
		{
			// The GUID keeps the name unique, so leftovers from earlier runs don't collide.
			string file = Path.Combine(Path.GetTempPath(), "editortest" + Guid.NewGuid().ToString("N") + ".xml");
			LevelEditor ed = new LevelEditor();
			ed.Show();
			// Lets the shown form handle its pending messages before any handler runs.
			Application.DoEvents();
			Answered(ed, "menuItemLevelNew_Click", null);
			ComboBox types = (ComboBox)Get(ed, "comboBoxBlockTypeName");
			ComboBox powerup = (ComboBox)Get(ed, "comboBoxBlockPowerup");
			ComboBox skin = (ComboBox)Get(ed, "comboBoxSkin");
			ComboBox music = (ComboBox)Get(ed, "comboBoxMusic");

			types.SelectedIndex = 1;
			Mouse(ed, MouseButtons.Left, 3, 2);
			Mouse(ed, MouseButtons.Left, 4, 2);
			Mouse(ed, MouseButtons.Right, 5, 5);
			Assert.Equal(0, powerup.SelectedIndex);
			types.SelectedIndex = 0;
			// The middle button is expected to pick up the cell's block type, which switches the
			// current type from 0 back to 1.
			Mouse(ed, MouseButtons.Middle, 3, 2);
			Assert.Equal(1, (int)Get(ed, "currentBlockType"));
			// The current block type's power-up is kept through New and Open.
			int kept = Globals.BlockTypes[1].PowerUp;
			((ComboBox)Get(ed, "comboBoxPowerUp")).SelectedIndex = 3;
			// The test expects this power-up on the picked cell (3, 2); see the check below.
			powerup.SelectedIndex = 2;
			skin.SelectedIndex = skin.Items.Count - 1;
			music.SelectedIndex = 1;
			TextBox points = (TextBox)Get(ed, "tbxLevelFinishPoints");
			// Typed into the box: the level takes it when the box loses the focus.
			points.Focus();
			points.Text = "250";
			// Save As, New, then Open: the asserts below only pass if every setting survived the
			// file.
			Answered(ed, "menuItemLevelSaveAs_Click", file);
			Answered(ed, "menuItemLevelNew_Click", null);
			Answered(ed, "menuItemLevelOpen_Click", file);

			Level level = (Level)Get(ed, "level");
			// Deleted before any assert, so a failing assert leaves no file behind.
			File.Delete(file);
			int typePowerUp = Globals.BlockTypes[1].PowerUp;
			// The shared global is restored before asserting, so a failure can't leak power-up 3
			// into other tests.
			Globals.BlockTypes[1].PowerUp = kept;
			Assert.Equal(3, typePowerUp);
			Assert.Equal(file, level.filename);
			// Cell (5, 2) was never painted, so it stays 0.
			Assert.Equal(new[] { 1, 1, 0 }, new[] { level[3, 2].BlockType, level[4, 2].BlockType, level[5, 2].BlockType });
			Assert.Equal(2, level[3, 2].SpecialPowerUp);
			Assert.Equal(skin.Items[skin.Items.Count - 1], level.Skinname);
			Assert.Equal(music.Items[1], level.Musicname);
			Assert.Equal(250, level.LevelFinishBonusPoints);
			ed.Close();
		}

		[Fact]
		public void HelpShowsItsFile()
		{
			string path = Path.Combine(Globals.BasePath, Help.helpFilename);
			// Single throws unless the Help window holds exactly one TextBox.
			Assert.Equal(File.ReadAllText(path), All(new Help(path)).OfType<TextBox>().Single().Text);
		}
	}
}
