/*
 * Draws a four-lamp start light as a vertical column of red, orange, orange and green circles. A
 * lamp is filled when lit and drawn as an outline when off. ChangeEtat stores the new state and
 * requests a repaint. OnPaint maps the state to how many lamps are lit, counting down from the
 * top, and DessineFeux does the drawing.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BMX
{
	/// <summary>
	/// Feu de départ à quatre lampes.
	/// </summary>
	public class feuDepart : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The order matches the number of lit lamps: ETEINT none, ROUGE one, and so on up to VERT
		/// with all four.
		/// </summary>
		public enum eEtatFEU
		{
			ETEINT,
			ROUGE,
			ORANGE1,
			ORANGE2,
			VERT
		};
		/// <summary>
		/// Starts as ETEINT, so all lamps show as outlines.
		/// </summary>
		private eEtatFEU etat_feu = eEtatFEU.ETEINT;
		/// <summary>
		/// Holds the paint event's Graphics, which is valid only during OnPaint; DessineFeux
		/// depends on it being set there first.
		/// </summary>
		private Graphics g;
		public feuDepart()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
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
			

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Name = "feuDepart";
			this.Size = new System.Drawing.Size(225, 616);
		}
		#endregion

		public void ChangeEtat(eEtatFEU theEtat)
		{
			this.etat_feu = theEtat;
			// Only queues a repaint; the lamps change on screen when OnPaint runs.
			this.Invalidate();
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			base.OnPaint(e);
			g = e.Graphics;
			switch (etat_feu)
			{
				case eEtatFEU.ETEINT :
					DessineFeux(false, false, false, false);
					break;
				case eEtatFEU.ROUGE :
					DessineFeux(true, false, false, false);
					break;
				case eEtatFEU.ORANGE1 :
					DessineFeux(true, true, false, false);
					break;
				case eEtatFEU.ORANGE2 :
					DessineFeux(true, true, true, false);
					break;
				case eEtatFEU.VERT :
					DessineFeux(true, true, true, true);
					break;
				default:
					DessineFeux(false, false, false, false);
					break;
			}
		}

		/// <summary>
		/// Lamps are 150 px circles placed 153 px apart (y = 5, 158, 311, 464), so the bottom lamp
		/// ends at 614, inside the control's 616 px height.
		/// </summary>
		private void DessineFeux(bool rougeAllume, bool orange1Allume, bool orange2Allume, bool vertAllume)
		{
			if (rougeAllume == true)
			{
				g.FillEllipse(Brushes.Red, 5, 5, 150, 150);
			}
			else
			{
				g.DrawEllipse(Pens.Red, 5, 5, 150, 150);
			}
			if (orange1Allume == true)
			{
				g.FillEllipse(Brushes.Orange, 5,158, 150, 150);
			}
			else
			{
				g.DrawEllipse(Pens.Orange, 5, 158, 150, 150);
			}
			if (orange2Allume == true)
			{
				g.FillEllipse(Brushes.Orange, 5, 311, 150, 150);
			}
			else
			{
				g.DrawEllipse(Pens.Orange, 5, 311, 150, 150);
			}
			if (vertAllume == true)
			{
				g.FillEllipse(Brushes.Green, 5, 464, 150, 150);
			}
			else
			{
				g.DrawEllipse(Pens.Green, 5, 464, 150, 150);
			}
		}

		private void DessineCercle(Color c, Graphics g)
		{
			g.FillEllipse(new SolidBrush (c), 5, 5, 50, 50);
		}

		private void DessineCercleVide(Color c, Graphics g)
		{
			g.DrawEllipse(new System.Drawing.Pen(new SolidBrush(c), 5), 5, 5, 50, 50);

		}
	}
}
