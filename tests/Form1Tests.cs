/*
 * Each test gives Banc.Executer a list of (condition, action) steps that run on the form's own
 * thread, then checks what Banc recorded once the form has closed: the message-box texts, each
 * light change with its time, and control fields read by reflection. Fermer is always the last
 * step. It waits until the start button is enabled again and no timing is running, then closes the
 * form, which lets Executer return. Each test builds a new Banc, so no recorded state is shared
 * between tests.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BMX;
using Xunit;
using E = BMX.feuDepart.eEtatFEU;

public class Form1Tests
{
	/// <summary>
	/// Accepts any culture's number format. For example, "Temps de réaction : 153,2 millisecondes"
	/// and "… : 4.5E-05 millisecondes" both match.
	/// </summary>
	const string Reaction = @"^Temps de réaction : \d+([.,]\d+)?(E-\d+)? millisecondes$";
	readonly Banc b = new Banc();

	(Func<bool>, Action) Fermer() => (() => b.Fini, () => b.Form.Close());

	[Fact]
	public void FenetrePrincipale()
	{
		var enfant = false;
		// Runs on the first tick. The form is closed right away, so the asserts below read the
		// fields and controls of the closed form.
		b.Executer((() => true, () => { enfant = b.Form.Controls.Contains(b.Controle<feuDepart>("feuDepart1")); b.Form.Close(); }));
		Assert.Equal("BMX", b.Form.Text);
		Assert.True(enfant, "the start light is on the window");
		Assert.Equal("Démarrer Séquence", b.Controle<Button>("button1").Text);
		Assert.Equal("Impulsion", b.Controle<Button>("btnReac").Text);
		foreach (var nom in new[] { "grbStimuli", "grbDelai", "grbPedaleExterne", "txtSonsFeu", "textBox2", "textBox1", "btnEnregistrer", "lblBestTime" })
			Assert.False(b.Controle<Control>(nom).Enabled, nom);
		// Both sound buffers must begin with a RIFF container header.
		Assert.Equal("RIFF", Encoding.ASCII.GetString(Banc.Champ<byte[]>(b.Form, "bProtocole"), 0, 4));
		Assert.Equal("RIFF", Encoding.ASCII.GetString(Banc.Champ<byte[]>(b.Form, "bBips"), 0, 4));
		Assert.Equal(E.ETEINT, b.Feu);
		Assert.Empty(b.Messages);
	}

	[Fact]
	public void SequenceRepondueParImpulsion()
	{
		long clic = 0, annonce = 0;
		b.Executer(
			(() => true, () => { clic = b.Horloge.ElapsedMilliseconds; b.Demarrer(); }),
			(() => b.Etat("ChronoStarted"), () =>
			{
				// Measured on the form's thread at the first tick that sees ChronoStarted, so the
				// value can run up to one 10 ms tick late but is never early.
				annonce = b.Horloge.ElapsedMilliseconds - clic;
				Assert.False(b.Controle<Button>("button1").Enabled);
				Assert.Equal("En attente de réaction", b.Controle<Button>("button1").Text);
				// The random wait before the lights begins must fall between 100 and 2699 ms.
				Assert.InRange(Banc.Champ<System.Windows.Forms.Timer>(b.Form, "t_Attente").Interval, 100, 2699);
			}),
			(() => b.Feu == E.VERT, b.Impulsion),
			Fermer());
		Assert.True(annonce >= 1000, "the announcement (1 s) is played to its end first");
		// Feux stores changes only, so each state appears once. The first ETEINT entry is the
		// state noted at the first tick.
		Assert.Equal(new[] { E.ETEINT, E.ROUGE, E.ORANGE1, E.ORANGE2, E.VERT, E.ETEINT }, b.Feux.Select(f => f.etat).ToArray());
		// Entries 2 to 4 are ORANGE1, ORANGE2 and VERT. Each gap from the previous light must be
		// at least 100 ms, which leaves room for the 10 ms polling.
		for (int i = 2; i <= 4; i++)
			Assert.True(b.Feux[i].ms - b.Feux[i - 1].ms >= 100, "lights 120 ms apart");
		Assert.Matches(Reaction, Assert.Single(b.Messages));
		Assert.Equal("Démarrer Séquence", b.Controle<Button>("button1").Text);
	}

	[Fact]
	public void ToucheSurUnControleEnfant()
	{
		// OnKeyDown is protected, so it is called through reflection on a label to simulate Space
		// pressed over a child control.
		var touche = typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		b.Executer(
			(() => true, b.Demarrer),
			(() => b.Feu == E.VERT, () => touche.Invoke(b.Controle<Control>("lblBestTime"), new object[] { new KeyEventArgs(Keys.Space) })),
			Fermer());
		Assert.Matches(Reaction, Assert.Single(b.Messages));
	}

	[Fact]
	public void DepartAnticipe()
	{
		b.Executer(
			(() => true, b.Demarrer),
			(() => b.Etat("ChronoStarted") && !b.Etat("timerFini"), b.Impulsion),
			Fermer());
		Assert.Equal("Départ anticipé !", Assert.Single(b.Messages));
	}

	[Fact]
	public void SansImpulsion()
	{
		b.Executer((() => true, b.Demarrer), Fermer());
		Assert.Equal("Séquence de départ terminée sans impulsion !", Assert.Single(b.Messages));
		var vert = b.Feux.FindIndex(f => f.etat == E.VERT);
		// The entry after green is the light going out. 2440 leaves 10 ms of polling slack.
		Assert.True(b.Feux[vert + 1].ms - b.Feux[vert].ms >= 2440, "green stays 2450 ms");
		Assert.Equal(E.ETEINT, b.Feu);
		Assert.Equal("Démarrer Séquence", b.Controle<Button>("button1").Text);
		Assert.True(b.Controle<Button>("button1").Enabled);
	}

	[Fact]
	public void ImpulsionsHorsSequenceIgnorees()
	{
		b.Executer(
			(() => true, b.Impulsion),
			// The press is queued while the announcement blocks the thread, as a user's would be.
			(() => true, () => { b.Form.BeginInvoke(new Action(b.Impulsion)); b.Demarrer(); }),
			(() => b.Feu == E.VERT, b.Impulsion),
			Fermer());
		// Only one reaction message may appear, so neither the press made before starting nor the
		// queued one produced a message.
		Assert.Matches(Reaction, Assert.Single(b.Messages));
	}

	[Fact]
	public void Stimuli()
	{
		var visible = true;
		b.Executer(
			(() => true, () =>
			{
				var son = b.Controle<CheckBox>("chkAvecSon");
				var feu = b.Controle<CheckBox>("chkAvecFeu");
				var depart = b.Controle<Button>("button1");
				// The start button stays enabled while at least one stimulus is checked.
				Assert.True(son.Checked && feu.Checked);
				son.Checked = false;
				Assert.True(depart.Enabled);
				feu.Checked = false;
				Assert.False(depart.Enabled);
				son.Checked = true;
				Assert.True(depart.Enabled);
				Assert.False(b.Controle<GroupBox>("grbStimuli").Enabled);
			}),
			(() => true, b.Demarrer),
			(() => b.Etat("ChronoStarted"), () => visible = b.Controle<feuDepart>("feuDepart1").Visible),
			(() => b.Feu == E.VERT, b.Impulsion),
			Fermer());
		Assert.False(visible, "Afficher Feux unchecked hides the start light");
		Assert.Matches(Reaction, Assert.Single(b.Messages));
	}

	[Fact]
	public void FeuAllumeSelonEtat()
	{
		var lampes = new[] { Color.Red, Color.Orange, Color.Orange, Color.Green };
		var etats = new[] { E.ETEINT, E.ROUGE, E.ORANGE1, E.ORANGE2, E.VERT, E.ETEINT };
		var lues = new Color[etats.Length, 4];
		var copiees = new Color[etats.Length, 4];
		// Each state produces two steps, one that sets it and one that samples the lamps. The
		// index i places the samples in the arrays.
		var etapes = etats.SelectMany((etat, i) => new (Func<bool>, Action)[]
		{
			(() => true, () => b.Controle<feuDepart>("feuDepart1").ChangeEtat(etat)),
			(() => true, () =>
			{
				var feu = b.Controle<feuDepart>("feuDepart1");
				// Update paints any invalid area now, so the screen copy sees the new state.
				feu.Update();
				using (var copie = new Bitmap(feu.Width, feu.Height))
				{
					// A paint into a bitmap must draw the lamps too.
					feu.DrawToBitmap(copie, new Rectangle(Point.Empty, feu.Size));
					for (int l = 0; l < 4; l++)
						using (var image = new Bitmap(1, 1))
						using (var g = Graphics.FromImage(image))
						{
							// Lamp l is sampled at (80, 80 + 153·l). For example, lamp 2 is read
							// at y = 386.
							g.CopyFromScreen(feu.PointToScreen(new Point(80, 80 + 153 * l)), Point.Empty, new Size(1, 1));
							lues[i, l] = image.GetPixel(0, 0);
							copiees[i, l] = copie.GetPixel(80, 80 + 153 * l);
						}
				}
			}),
		}).Concat(new[] { Fermer() }).ToArray();
		b.Executer(etapes);
		for (int i = 0; i < etats.Length; i++)
			for (int l = 0; l < 4; l++)
			{
				// Lamp l must show its own colour exactly when l is below the state's integer
				// value.
				Assert.True((l < (int)etats[i]) == (lues[i, l].ToArgb() == lampes[l].ToArgb()), $"{etats[i]}, lamp {l}: {lues[i, l]}");
				Assert.True((l < (int)etats[i]) == (copiees[i, l].ToArgb() == lampes[l].ToArgb()), $"{etats[i]}, lamp {l} in a bitmap: {copiees[i, l]}");
			}
	}

	[Fact]
	public void ChronometreEnSecondes()
	{
		var chrono = new BMX.Stopwatch();
		// Elapsed is in seconds. After a 50 ms sleep it must be at least 0.045.
		Assert.Equal(0.0, chrono.Elapsed);
		chrono.Start();
		System.Threading.Thread.Sleep(50);
		chrono.Stop();
		Assert.InRange(chrono.Elapsed, 0.045, 5.0);
	}
}
