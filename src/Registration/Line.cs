/*
 * User control that draws one straight line across its client area, from the top-left to the
 * bottom-right corner, in ForeColor with a pen width of Strength.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RdClient.Registration
{
    internal sealed class Line : UserControl
    {
        public Line()
        {
            InitializeComponent();

            this.Paint += OnPaint;
        }

        /// <summary>
        /// Pen width used by OnPaint.
        /// </summary>
        public float Strength
        {
            get { return strength; }
            set
            {
                // Values below 1 throw ArgumentException and leave the width unchanged; setting it
                // does not repaint, so a new width appears on the next Paint.
                if (value < 1.0F)
                {
                    throw new ArgumentException("strength must be 1 or greater");
                }

                strength = value;
            }
        }

        internal void OnPaint(object sender, EventArgs e)
        {
            Graphics g = CreateGraphics();
            Pen myPen = null;

            try
            {
                myPen = new Pen(ForeColor, strength);

                // A control one pixel high draws from (0, 0) to (Width - 1, 0), a horizontal rule.
                g.DrawLine(myPen, 0, 0, Width - 1, Height - 1);
            }
            finally
            {
                if (myPen != null)
                {
                    myPen.Dispose();
                }
            }

            g.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        /// <summary>
        /// Default width of one pixel, the smallest value Strength accepts.
        /// </summary>
        private float strength = 1.0F;
        private IContainer components;
    }
}
