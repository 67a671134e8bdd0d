/*
 * Popup that shows a given string in a single text box placed 4 pixels inside its 300 by 172 area.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens
{
    public class TpuPopupText : TpuPopupBase
    {
        private IContainer components;
        private DRAVEVIO.Robotics.Paint.TPU.Controls.TpuTextBox text;

        public TpuPopupText()
        {
            InitializeComponent();
        }

        public TpuPopupText(string text)
            : this()
        {
            // this.text is the text box field; the constructor parameter of the same name hides
            // it.
            this.text.Text = text;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            text = new DRAVEVIO.Robotics.Paint.TPU.Controls.TpuTextBox();
            SuspendLayout();
            // 
            // text
            // 
            text.Alignment = StringAlignment.Near;
            text.BackColor = Color.WhiteSmoke;
            text.BorderFrame = DRAVEVIO.Robotics.Paint.TPU.Controls.BorderFrame.None;
            text.DoubleBuffered = false;
            text.LineAlignment = StringAlignment.Near;
            text.Location = new Point(4, 4);
            text.Name = "text";
            text.ScrollBars = DRAVEVIO.Robotics.Paint.TPU.Controls.TpuScrollableControlBase.enumScrollBars.None;
            text.Size = new Size(293, 165);
            text.TabIndex = 0;
            text.Transparent = false;
            // 
            // TpuPopupText
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(text);
            Name = "TpuPopupText";
            Size = new Size(300, 172);
            ResumeLayout(false);
        }
    }
}
