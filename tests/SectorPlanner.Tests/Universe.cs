using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SectorPlanner.Tests
{
	/// <summary>
	/// The program's files as the build leaves them beside the tests: the base universe and the
	/// Plugins folder.
	/// </summary>
	static class Universe
	{
		public static string Folder
		{
			get { return AppDomain.CurrentDomain.BaseDirectory; }
		}

		public static string BaseFile
		{
			get { return Path.Combine(Folder, "X3-Universe.dat"); }
		}

		/// <summary>
		/// Back to the unchanged base universe, as File > New does.
		/// </summary>
		public static void Load()
		{
			DataManager.IncludeNPC = true;
			DataManager.LoadXmlFile(BaseFile);
		}

		/// <summary>
		/// The main window on the base universe, shown, with its start sector selected.
		/// </summary>
		public static MainForm Start()
		{
			Install();
			MainForm form = new MainForm();
			form.Show();
			Application.DoEvents();
			return form;
		}

		/// <summary>
		/// A menu item of the main menu, by the texts of its menu and its own.
		/// </summary>
		public static MenuItem Menu(Form form, string menu, string item)
		{
			foreach (MenuItem top in form.Menu.MenuItems)
			{
				if (top.Text == menu)
				{
					foreach (MenuItem entry in top.MenuItems)
					{
						if (entry.Text == item)
							return entry;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// The map's control for a sector.
		/// </summary>
		public static Sector OnMap(Form form, string sectorId)
		{
			foreach (Control control in form.Controls.Find("mapPanel", true)[0].Controls)
			{
				if (control is Sector && (string)control.Tag == sectorId)
					return (Sector)control;
			}
			return null;
		}

		/// <summary>
		/// Selects a sector as a click on the map does.
		/// </summary>
		public static void Select(Form form, string sectorId)
		{
			OnMap(form, sectorId).Focus();
			Application.DoEvents();
		}

		static Queue answers = new Queue();
		static Timer answerer;

		/// <summary>
		/// The texts of the message boxes answered so far.
		/// </summary>
		public static ArrayList Messages = new ArrayList();

		/// <summary>
		/// Answers the next message box the program shows with the given button, as a user
		/// would, and keeps its text in Messages.
		/// </summary>
		public static void Answer(DialogResult answer)
		{
			Enqueue(answer);
		}

		/// <summary>
		/// Accepts the next dialog of the given type with its OK button, as a user would.
		/// </summary>
		public static void Accept(Type dialog)
		{
			Enqueue(dialog);
		}

		/// <summary>
		/// Accepts the next dialog with the given title, as a user would.
		/// </summary>
		public static void Accept(string title)
		{
			Enqueue(title);
		}

		static void Enqueue(object answer)
		{
			if (answerer == null)
			{
				answerer = new Timer();
				answerer.Interval = 50;
				answerer.Tick += new EventHandler(AnswerMessageBox);
				answerer.Start();
			}
			answers.Enqueue(answer);
		}

		static void AnswerMessageBox(object sender, EventArgs e)
		{
			if (answers.Count == 0)
				return;
			foreach (Form form in Application.OpenForms)
			{
				if (!form.Visible || !form.Modal)
					continue;
				if ((answers.Peek() is Type && form.GetType() == (Type)answers.Peek()) || form.Text.Equals(answers.Peek()))
				{
					answers.Dequeue();
					if (form.AcceptButton != null)
						((IButtonControl)form.AcceptButton).PerformClick();
					else
						form.DialogResult = DialogResult.OK;
					return;
				}
				if (answers.Peek() is DialogResult && form.GetType().Name == "MessageBoxForm")
				{
					Messages.Add(form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
					form.DialogResult = (DialogResult)answers.Dequeue();
					return;
				}
			}
		}

		/// <summary>
		/// Points the install folder that MainForm reads at the test folder.
		/// </summary>
		public static void Install()
		{
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey("Software\\SYTEMEX\\X3 SectorPlanner"))
			{
				key.SetValue("InstallDir", Folder);
			}
		}
	}
}
