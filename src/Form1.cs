/*
 * Runs a reaction-time test on a Windows form: a start click plays a spoken announcement, waits a
 * random delay, then lights a start signal with optional beeps and times the next key press or
 * Impulsion click with the high-resolution counter. StartDepart drives the sequence by polling a
 * one-shot timer in a message-pumping loop. t_Feux then steps the light through its states and
 * turns it off. Any key press or btnReac click goes through ImpulsionDetectee, which uses
 * ChronoStarted to decide whether a sequence is running. StopDepart shows either the reaction time
 * or an early-start message.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace BMX
{
	/// <summary>
	/// Description résumée de Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button button1;
		private byte [] bBips;	// Bips avec 70ms de silence au début
		private byte [] bProtocole;	// Annonce du protocole
		private System.Drawing.Graphics g;
		private System.Windows.Forms.Timer t_Feux;
		private System.Windows.Forms.Timer t_Attente;

		private const string TXTSTART = "Démarrer Séquence";
		private const string TXTSTOP = "En attente de réaction";
		private feuDepart feuDepart1;
		private System.Windows.Forms.GroupBox grbStimuli;
		private System.Windows.Forms.CheckBox chkAvecFeu;
		private System.Windows.Forms.CheckBox chkAvecSon;
		private System.Windows.Forms.GroupBox grbDelai;
		private System.Windows.Forms.RadioButton radioTous;
		private System.Windows.Forms.RadioButton radioCourt;
		private System.Windows.Forms.RadioButton radioMoyen;
		private System.Windows.Forms.RadioButton radioLong;
		private Stopwatch swatch;
		private System.Windows.Forms.Button btnReac;
		private System.Windows.Forms.GroupBox grbPedaleExterne;
		private System.Windows.Forms.ComboBox cnbPortCom;
		private System.Windows.Forms.Label lblPort;
		private System.Windows.Forms.CheckBox chkCOMActive;
		private System.Windows.Forms.TextBox txtSonsFeu;
		private System.Windows.Forms.Label lblSonsFeux;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBox2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Button btnEnregistrer;
		private System.Windows.Forms.Label lblBestTime;

		[DllImport("WinMM.dll")]
		public static extern bool PlaySound (byte[] data, IntPtr hMod, uint dwFlags );
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// True from just after the announcement until a press or the end of the light sequence; it
		/// gates both ImpulsionDetectee and the end-of-sequence message.
		/// </summary>
		private bool ChronoStarted = false;
		private DateTime dateLancement = new System.DateTime ();
		private DateTime datefin = new System.DateTime ();
		/// <summary>
		/// Counts t_Feux ticks since StartDepart reset it to 0; t_Feux_Tick uses the count to
		/// choose the next light state.
		/// </summary>
		private int nbTicks = 0;
		/// <summary>
		/// Set by t_Attente_Tick and polled by the wait loop in StartDepart.
		/// </summary>
		private bool timerFini = false;
		/// <summary>
		/// WinMM flag values passed to PlaySound; only SND_SYNC, SND_ASYNC and SND_MEMORY are
		/// combined in this form.
		/// </summary>
		public uint SND_SYNC = 0x0000 ;  /* play synchronously (default) */
		public uint SND_ASYNC = 0x0001 ; /* play asynchronously */
		public int SND_NODEFAULT = 0x0002 ; /* silence (!default) if sound not found */
		public uint SND_MEMORY =  0x0004 ;  /* pszSound points to a memory file */
		public int SND_LOOP = 0x0008 ; /* loop the sound until next sndPlaySound */
		public int SND_NOSTOP = 0x0010 ; /* don't stop any currently playing sound */
		public int SND_NOWAIT =  0x00002000 ; /* don't wait if the driver is busy */
		public int SND_ALIAS =  0x00010000 ; /* name is a registry alias */
		public int SND_ALIAS_ID =  0x00110000 ; /* alias is a predefined ID */
		public int SND_FILENAME =  0x00020000 ; /* name is file name */
		public int SND_RESOURCE =  0x00040004 ; /* name is resource name or atom */
		public int SND_PURGE =  0x00040 ; /* purge non-static events for task */
		public int SND_APPLICATION =  0x00080 ; /* look for application specific association */

		public Form1()
		{
			// Both the UI thread and the whole process are raised in priority before any control
			// exists.
			Thread.CurrentThread.Priority = System.Threading.ThreadPriority.Highest ;
			Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.RealTime;
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();
			string path = System.Windows.Forms.Application.StartupPath +"\\sons\\protocole.wav";
			bProtocole = ChargeFichierSon(path);	
			path = System.Windows.Forms.Application.StartupPath +"\\sons\\depart_2.wav";
			bBips = ChargeFichierSon(path);	
			button1.Text = TXTSTART;
			chkAvecSon.Checked = true;
			chkAvecFeu.Checked = true;
			radioTous.Checked = true;
			// Key presses on the form and on each of its direct children count as an impulse;
			// controls nested inside the group boxes are not reached by this loop.
			this.KeyDown+=new KeyEventHandler(c_KeyDown);
			foreach(Control c in this.Controls)
			{
				c.KeyDown +=new KeyEventHandler(c_KeyDown);
			}
			g = CreateGraphics();

		}

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.button1 = new System.Windows.Forms.Button();
			this.feuDepart1 = new feuDepart();
			this.grbStimuli = new System.Windows.Forms.GroupBox();
			this.chkAvecFeu = new System.Windows.Forms.CheckBox();
			this.chkAvecSon = new System.Windows.Forms.CheckBox();
			this.grbDelai = new System.Windows.Forms.GroupBox();
			this.radioLong = new System.Windows.Forms.RadioButton();
			this.radioMoyen = new System.Windows.Forms.RadioButton();
			this.radioCourt = new System.Windows.Forms.RadioButton();
			this.radioTous = new System.Windows.Forms.RadioButton();
			this.btnReac = new System.Windows.Forms.Button();
			this.grbPedaleExterne = new System.Windows.Forms.GroupBox();
			this.chkCOMActive = new System.Windows.Forms.CheckBox();
			this.lblPort = new System.Windows.Forms.Label();
			this.cnbPortCom = new System.Windows.Forms.ComboBox();
			this.txtSonsFeu = new System.Windows.Forms.TextBox();
			this.lblSonsFeux = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.textBox2 = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.btnEnregistrer = new System.Windows.Forms.Button();
			this.lblBestTime = new System.Windows.Forms.Label();
			this.grbStimuli.SuspendLayout();
			this.grbDelai.SuspendLayout();
			this.grbPedaleExterne.SuspendLayout();
			this.SuspendLayout();
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(360, 16);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(128, 23);
			this.button1.TabIndex = 0;
			this.button1.Text = "button1";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// feuDepart1
			// 
			this.feuDepart1.Location = new System.Drawing.Point(8, 0);
			this.feuDepart1.Name = "feuDepart1";
			this.feuDepart1.Size = new System.Drawing.Size(224, 616);
			this.feuDepart1.TabIndex = 1;
			// 
			// grbStimuli
			// 
			this.grbStimuli.Controls.Add(this.chkAvecFeu);
			this.grbStimuli.Controls.Add(this.chkAvecSon);
			this.grbStimuli.Enabled = false;
			this.grbStimuli.Location = new System.Drawing.Point(272, 72);
			this.grbStimuli.Name = "grbStimuli";
			this.grbStimuli.Size = new System.Drawing.Size(128, 80);
			this.grbStimuli.TabIndex = 4;
			this.grbStimuli.TabStop = false;
			this.grbStimuli.Text = "Stimuli";
			// 
			// chkAvecFeu
			// 
			this.chkAvecFeu.Location = new System.Drawing.Point(16, 54);
			this.chkAvecFeu.Name = "chkAvecFeu";
			this.chkAvecFeu.TabIndex = 5;
			this.chkAvecFeu.Text = "Afficher Feux";
			this.chkAvecFeu.CheckedChanged += new System.EventHandler(this.chkAvecOuSans_CheckedChanged);
			// 
			// chkAvecSon
			// 
			this.chkAvecSon.Location = new System.Drawing.Point(16, 22);
			this.chkAvecSon.Name = "chkAvecSon";
			this.chkAvecSon.TabIndex = 4;
			this.chkAvecSon.Text = "Jouer Sons";
			this.chkAvecSon.CheckedChanged += new System.EventHandler(this.chkAvecOuSans_CheckedChanged);
			// 
			// grbDelai
			// 
			this.grbDelai.Controls.Add(this.radioLong);
			this.grbDelai.Controls.Add(this.radioMoyen);
			this.grbDelai.Controls.Add(this.radioCourt);
			this.grbDelai.Controls.Add(this.radioTous);
			this.grbDelai.Enabled = false;
			this.grbDelai.Location = new System.Drawing.Point(272, 160);
			this.grbDelai.Name = "grbDelai";
			this.grbDelai.Size = new System.Drawing.Size(296, 40);
			this.grbDelai.TabIndex = 5;
			this.grbDelai.TabStop = false;
			this.grbDelai.Text = "Délai";
			// 
			// radioLong
			// 
			this.radioLong.Location = new System.Drawing.Point(230, 19);
			this.radioLong.Name = "radioLong";
			this.radioLong.Size = new System.Drawing.Size(56, 16);
			this.radioLong.TabIndex = 3;
			this.radioLong.Text = "Long";
			// 
			// radioMoyen
			// 
			this.radioMoyen.Location = new System.Drawing.Point(153, 19);
			this.radioMoyen.Name = "radioMoyen";
			this.radioMoyen.Size = new System.Drawing.Size(56, 16);
			this.radioMoyen.TabIndex = 2;
			this.radioMoyen.Text = "Moyen";
			// 
			// radioCourt
			// 
			this.radioCourt.Location = new System.Drawing.Point(80, 19);
			this.radioCourt.Name = "radioCourt";
			this.radioCourt.Size = new System.Drawing.Size(52, 16);
			this.radioCourt.TabIndex = 1;
			this.radioCourt.Text = "Court";
			// 
			// radioTous
			// 
			this.radioTous.Location = new System.Drawing.Point(11, 19);
			this.radioTous.Name = "radioTous";
			this.radioTous.Size = new System.Drawing.Size(48, 16);
			this.radioTous.TabIndex = 0;
			this.radioTous.Text = "Tous";
			// 
			// btnReac
			// 
			this.btnReac.BackColor = System.Drawing.Color.DarkGray;
			this.btnReac.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnReac.ForeColor = System.Drawing.Color.Blue;
			this.btnReac.Location = new System.Drawing.Point(304, 232);
			this.btnReac.Name = "btnReac";
			this.btnReac.Size = new System.Drawing.Size(232, 72);
			this.btnReac.TabIndex = 6;
			this.btnReac.Text = "Impulsion";
			this.btnReac.Click += new System.EventHandler(this.btnReac_Click);
			// 
			// grbPedaleExterne
			// 
			this.grbPedaleExterne.Controls.Add(this.chkCOMActive);
			this.grbPedaleExterne.Controls.Add(this.lblPort);
			this.grbPedaleExterne.Controls.Add(this.cnbPortCom);
			this.grbPedaleExterne.Enabled = false;
			this.grbPedaleExterne.Location = new System.Drawing.Point(440, 72);
			this.grbPedaleExterne.Name = "grbPedaleExterne";
			this.grbPedaleExterne.Size = new System.Drawing.Size(128, 80);
			this.grbPedaleExterne.TabIndex = 7;
			this.grbPedaleExterne.TabStop = false;
			this.grbPedaleExterne.Text = "Pédale externe";
			// 
			// chkCOMActive
			// 
			this.chkCOMActive.Location = new System.Drawing.Point(32, 16);
			this.chkCOMActive.Name = "chkCOMActive";
			this.chkCOMActive.Size = new System.Drawing.Size(64, 24);
			this.chkCOMActive.TabIndex = 2;
			this.chkCOMActive.Text = "Activé";
			// 
			// lblPort
			// 
			this.lblPort.Location = new System.Drawing.Point(8, 51);
			this.lblPort.Name = "lblPort";
			this.lblPort.Size = new System.Drawing.Size(32, 16);
			this.lblPort.TabIndex = 1;
			this.lblPort.Text = "Port :";
			// 
			// cnbPortCom
			// 
			this.cnbPortCom.Location = new System.Drawing.Point(48, 49);
			this.cnbPortCom.Name = "cnbPortCom";
			this.cnbPortCom.Size = new System.Drawing.Size(64, 21);
			this.cnbPortCom.TabIndex = 0;
			this.cnbPortCom.Text = "COM1";
			// 
			// txtSonsFeu
			// 
			this.txtSonsFeu.Enabled = false;
			this.txtSonsFeu.Location = new System.Drawing.Point(296, 360);
			this.txtSonsFeu.Multiline = true;
			this.txtSonsFeu.Name = "txtSonsFeu";
			this.txtSonsFeu.ReadOnly = true;
			this.txtSonsFeu.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtSonsFeu.Size = new System.Drawing.Size(96, 200);
			this.txtSonsFeu.TabIndex = 8;
			this.txtSonsFeu.Text = "";
			// 
			// lblSonsFeux
			// 
			this.lblSonsFeux.Enabled = false;
			this.lblSonsFeux.Location = new System.Drawing.Point(312, 336);
			this.lblSonsFeux.Name = "lblSonsFeux";
			this.lblSonsFeux.Size = new System.Drawing.Size(69, 16);
			this.lblSonsFeux.TabIndex = 9;
			this.lblSonsFeux.Text = "Son + Feux :";
			// 
			// label2
			// 
			this.label2.Enabled = false;
			this.label2.Location = new System.Drawing.Point(408, 336);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(96, 16);
			this.label2.TabIndex = 11;
			this.label2.Text = "Son uniquement :";
			// 
			// textBox2
			// 
			this.textBox2.Enabled = false;
			this.textBox2.Location = new System.Drawing.Point(408, 360);
			this.textBox2.Multiline = true;
			this.textBox2.Name = "textBox2";
			this.textBox2.ReadOnly = true;
			this.textBox2.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBox2.Size = new System.Drawing.Size(96, 200);
			this.textBox2.TabIndex = 10;
			this.textBox2.Text = "";
			// 
			// label1
			// 
			this.label1.Enabled = false;
			this.label1.Location = new System.Drawing.Point(512, 336);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(103, 16);
			this.label1.TabIndex = 13;
			this.label1.Text = "Feux uniquement :";
			// 
			// textBox1
			// 
			this.textBox1.Enabled = false;
			this.textBox1.Location = new System.Drawing.Point(512, 360);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBox1.Size = new System.Drawing.Size(96, 200);
			this.textBox1.TabIndex = 12;
			this.textBox1.Text = "";
			// 
			// btnEnregistrer
			// 
			this.btnEnregistrer.Enabled = false;
			this.btnEnregistrer.Location = new System.Drawing.Point(392, 592);
			this.btnEnregistrer.Name = "btnEnregistrer";
			this.btnEnregistrer.Size = new System.Drawing.Size(136, 23);
			this.btnEnregistrer.TabIndex = 7;
			this.btnEnregistrer.Text = "Enregistrer la session";
			// 
			// lblBestTime
			// 
			this.lblBestTime.Enabled = false;
			this.lblBestTime.ForeColor = System.Drawing.Color.Red;
			this.lblBestTime.Location = new System.Drawing.Point(216, 568);
			this.lblBestTime.Name = "lblBestTime";
			this.lblBestTime.Size = new System.Drawing.Size(100, 16);
			this.lblBestTime.TabIndex = 6;
			this.lblBestTime.Text = "Meilleur temps :";
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(614, 622);
			this.Controls.Add(this.grbDelai);
			this.Controls.Add(this.lblBestTime);
			this.Controls.Add(this.btnEnregistrer);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.textBox2);
			this.Controls.Add(this.txtSonsFeu);
			this.Controls.Add(this.feuDepart1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.lblSonsFeux);
			this.Controls.Add(this.grbPedaleExterne);
			this.Controls.Add(this.btnReac);
			this.Controls.Add(this.grbStimuli);
			this.Controls.Add(this.button1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(624, 658);
			this.MinimumSize = new System.Drawing.Size(624, 658);
			this.Name = "Form1";
			this.Text = "BMX";
			this.grbStimuli.ResumeLayout(false);
			this.grbDelai.ResumeLayout(false);
			this.grbPedaleExterne.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Point d'entrée principal de l'application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new Form1());
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			// A click during a running sequence is ignored; button1 is enabled again only at the
			// fourth light tick.
			if (ChronoStarted == false)
			{
				button1.Enabled = false;	// Anti-rebond
				StartDepart();
			}
		}

		private byte [] ChargeFichierSon(string path)
		{
			// The whole WAV file, header included, is loaded because PlaySound with SND_MEMORY
			// plays an in-memory image; a missing file makes this constructor call throw.
			FileStream f = new FileStream(path, FileMode.Open, FileAccess.Read );
			byte [] theFile = new Byte[f.Length];
			f.Read(theFile, 0, System.Convert.ToInt32(f.Length));
			f.Close();
			return theFile;
		}

		private void t_Feux_Tick(object sender, System.EventArgs e)
		{
			// The count is incremented before the switch, so the first tick lands on 1. At 120 ms
			// per tick, ORANGE1 shows at 120 ms, ORANGE2 at 240 ms and VERT at 360 ms; the light
			// then goes off about 2810 ms after red.
			nbTicks++;
			switch (nbTicks)
			{
				case 0 :
					feuDepart1.ChangeEtat(feuDepart.eEtatFEU.ROUGE);
					break;
				case 1 :
					feuDepart1.ChangeEtat(feuDepart.eEtatFEU.ORANGE1);
					break;
				case 2 :
					feuDepart1.ChangeEtat(feuDepart.eEtatFEU.ORANGE2);
					break;
				case 3 :
					feuDepart1.ChangeEtat(feuDepart.eEtatFEU.VERT);
					t_Feux.Interval = 2450;
					break;
				case 4 :
					feuDepart1.ChangeEtat(feuDepart.eEtatFEU.ETEINT);
					t_Feux.Stop();
					// Reached only when no impulse arrived during the whole sequence.
					if (ChronoStarted == true)
					{
						ChronoStarted = false;
						MessageBox.Show("Séquence de départ terminée sans impulsion !");
					}
					button1.Text = TXTSTART;
					button1.Enabled = true;
					button1.Focus();
					break;
			}
		}

		private void StartDepart()
		{
			dateLancement = DateTime.Parse("01/01/2001");
			feuDepart1.ChangeEtat(feuDepart.eEtatFEU.ETEINT);
			nbTicks = 0;
			t_Feux = new System.Windows.Forms.Timer();
			t_Feux.Tick += new EventHandler(t_Feux_Tick);
			t_Feux.Interval = 120;	// mS
			feuDepart1.Visible = chkAvecFeu.Checked;
			button1.Text = TXTSTOP;
			swatch = new Stopwatch();
			PlaySound(this.bProtocole,System.IntPtr.Zero, SND_SYNC | SND_MEMORY);
			// Drains the input queued while the synchronous announcement blocked the thread;
			// ChronoStarted is still false, so those presses are ignored.
			Application.DoEvents();
			ChronoStarted = true;
			Random r = new Random ();
			// The upper bound of Next is exclusive, so the delay is 100 to 2699 ms.
			int attente = r.Next (100,2700);
			t_Attente = new System.Windows.Forms.Timer();
			t_Attente.Tick += new EventHandler(t_Attente_Tick);
			t_Attente.Interval = attente;	// mS
			timerFini = false;
			t_Attente.Start();
			// Busy loop that keeps pumping messages, so the t_Attente tick and any key press are
			// still handled during the delay.
			while (timerFini == false)
			{
				Application.DoEvents();
			}
			StartFeux();
			if (chkAvecSon.Checked==true)
			{
				// Asynchronous playback returns at once, so the stopwatch starts together with the
				// beeps.
				PlaySound(this.bBips,System.IntPtr.Zero, SND_ASYNC | SND_MEMORY);
			}
			swatch.Start();
		}

		private void StartFeux()
		{
			feuDepart1.ChangeEtat(feuDepart.eEtatFEU.ROUGE);
			t_Feux.Start();
		}

		private void StopDepart()
		{
			swatch.Stop();
			button1.Text = TXTSTART;
			ChronoStarted = false;
			// Elapsed is in seconds. A press during the random wait finds start still 0, so
			// Elapsed is the raw counter reading rather than a reaction interval.
			if (swatch.Elapsed > 10)
			{
				MessageBox.Show("Départ anticipé !");
			}
			else
			{
				// Seconds are converted to milliseconds, e.g. 0.25 s is shown as 250.
				MessageBox.Show("Temps de réaction : " + (swatch.Elapsed * 1000).ToString() + " millisecondes" );
			}
		}

		private void chkAvecOuSans_CheckedChanged(object sender, System.EventArgs e)
		{
			// A sequence cannot be started with neither sound nor light selected.
			if ((chkAvecSon.Checked == false) && (chkAvecFeu.Checked == false))
			{
				button1.Enabled = false; 
			}
			else
			{
				button1.Enabled = true; 
			}
		}

		private void ImpulsionDetectee()
		{
			if (ChronoStarted == true)
			{
				StopDepart();	// Test de réaction anticipée
			}
		}
		private void c_KeyDown(object sender, KeyEventArgs e)
		{
			ImpulsionDetectee();
		}

		private void t_Attente_Tick(object sender, System.EventArgs e)
		{
			// Stopped on its first tick so it acts as a one-shot delay.
			t_Attente.Stop();
			timerFini = true;
		}

		private void btnReac_Click(object sender, System.EventArgs e)
		{
			ImpulsionDetectee();
		}
	}

	public class Stopwatch {
		/// <summary>
		/// Read once per process; it is counter ticks per second, which Elapsed divides by.
		/// </summary>
		private static double frequency = getFrequency();
		private static double getFrequency() {
			long f=0;
			QueryPerformanceFrequency(out f);
			return f;
		}

		private long start = 0, stop = 0;
		public void Start() { QueryPerformanceCounter(out start); }
		public void Stop() { QueryPerformanceCounter(out stop); }
 
		public double Elapsed {
			// For example, with a frequency of 10,000,000 and 2,500,000 ticks between Start and
			// Stop, Elapsed is 0.25 s.
			get { return ((stop-start) / frequency);}
		}

		[DllImport("Kernel32.dll")]
		private static extern bool QueryPerformanceCounter(out long lpPerformanceCount);
		[DllImport("Kernel32.dll")]
		private static extern bool QueryPerformanceFrequency(out long lpFrequency); 
	}
}
