using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BMX;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs Form1 as Main does, on a thread of its own. Every 10 ms a timer closes any message box,
/// keeping its text, notes each change of the start light, then posts the next step's action once
/// its condition holds: posted, a press never blocks the timer.
/// </summary>
class Banc
{
	public Form1 Form;
	public readonly List<string> Messages = new List<string>();
	public readonly List<(long ms, feuDepart.eEtatFEU etat)> Feux = new List<(long, feuDepart.eEtatFEU)>();
	public readonly System.Diagnostics.Stopwatch Horloge = System.Diagnostics.Stopwatch.StartNew();

	public static T Champ<T>(object o, string nom) =>
		(T)o.GetType().GetField(nom, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
	public T Controle<T>(string nom) where T : Control => Champ<T>(Form, nom);
	public bool Etat(string nom) => Champ<bool>(Form, nom);
	public feuDepart.eEtatFEU Feu => Champ<feuDepart.eEtatFEU>(Controle<feuDepart>("feuDepart1"), "etat_feu");
	public void Impulsion() => Controle<Button>("btnReac").PerformClick();
	public void Demarrer() => Controle<Button>("button1").PerformClick();
	/// <summary>The run is over: the last light tick has enabled the start button again.</summary>
	public bool Fini => Controle<Button>("button1").Enabled && !Etat("ChronoStarted");

	public void Executer(params (Func<bool> quand, Action faire)[] etapes)
	{
		Exception erreur = null;
		ThreadExceptionEventHandler surErreur = (s, e) => { erreur = e.Exception; Form.Close(); };
		var fil = new Thread(() =>
		{
			try
			{
				Form = new Form1();
				int suivante = 0;
				var t = new System.Windows.Forms.Timer { Interval = 10 };
				t.Tick += (s, e) =>
				{
					foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
						if (f.GetType().FullName == "System.Windows.Forms.MessageBox+MessageBoxForm")
						{
							Messages.Add(Champ<string>(f, "msgbox_text"));
							f.Close();
						}
					var feu = Feu;
					if (Feux.Count == 0 || Feux[Feux.Count - 1].etat != feu)
						Feux.Add((Horloge.ElapsedMilliseconds, feu));
					if (suivante < etapes.Length && etapes[suivante].quand())
					{
						var faire = etapes[suivante++].faire;
						Form.BeginInvoke(new Action(() => { try { faire(); } catch (Exception x) { surErreur(null, new ThreadExceptionEventArgs(x)); } }));
					}
				};
				Application.ThreadException += surErreur;
				t.Start();
				Application.Run(Form);
				t.Stop();
			}
			catch (Exception e) { erreur = e; }
			finally { Application.ThreadException -= surErreur; }
		}) { IsBackground = true };
		fil.SetApartmentState(ApartmentState.STA);
		fil.Start();
		if (!fil.Join(60000))
		{
			Form.BeginInvoke(new Action(Form.Close));
			Assert.Fail("the form did not close within 60 s");
		}
		if (erreur != null) throw new Exception("in the form's thread", erreur);
	}
}
