using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace KAdminView.Tests
{
/// <summary>
/// Runs a command while a timer answers each dialog that comes up, in order (Cancel once the
/// answers run out), and records what each showed: a message box's caption and text, or a
/// dialog's type.
/// </summary>
sealed class DialogDriver
{
	public readonly List<string> Seen = new List<string> ();
	readonly Queue<Action<Form>> m_answers;
	Form m_last;

	DialogDriver (Action<Form>[] answers)
	{
		m_answers = new Queue<Action<Form>> (answers);
	}

	public static List<string> Run (Func<int> command, int expected, params Action<Form>[] answers)
	{
		DialogDriver driver = new DialogDriver (answers);
		using (Timer timer = new Timer { Interval = 150 })
		{
			timer.Tick += (s, e) => driver.Answer ();
			timer.Start ();
			Xunit.Assert.Equal (expected, command ());
		}
		return driver.Seen;
	}

	void Answer ()
	{
		Form top = Application.OpenForms.Cast<Form> ().LastOrDefault (f => f.Visible && f.Modal);
		if (top == null || top == m_last)
			return;
		m_last = top;
		FieldInfo text = top.GetType ().GetField ("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
		Seen.Add (text != null ? top.Text + ": " + text.GetValue (top) : top.GetType ().Name);
		(m_answers.Count > 0 ? m_answers.Dequeue () : Reply (DialogResult.Cancel)) (top);
	}

	public static Action<Form> Reply (DialogResult result)
	{
		return form => form.DialogResult = result;
	}

	/// <summary>
	/// Clicks the dialog's button with the given text, after the timer's tick has returned.
	/// </summary>
	public static Action<Form> Click (string button)
	{
		return form => form.BeginInvoke ((Action) (() =>
			Descendants (form).OfType<Button> ().Single (b => b.Text == button).PerformClick ()));
	}

	static IEnumerable<Control> Descendants (Control control)
	{
		return control.Controls.Cast<Control> ().SelectMany (c => new[] { c }.Concat (Descendants (c)));
	}
}
}
