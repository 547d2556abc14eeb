/*
 * Edits an integer price between Min and Max through a scroll bar, a numeric box and a zero-price
 * check box. All three feed OnValueChanged. That method pulls an out-of-range price back to the
 * midpoint and keeps both controls and the check box in step. It raises PriceChange only when the
 * stored price changes. Any change of bounds goes through OnPriceBoundsChanged, which resets the
 * price to the new midpoint. Two flags break feedback loops: settingBounds while bounds are
 * applied, and settingZero while the check box handler runs. ResourceId and HourlyUnits are only
 * stored.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SectorPlanner
{
    public delegate void PriceChangeEventHandler(object sender, System.EventArgs e);

    /// <summary>
    /// Editor for a product price within a minimum and maximum bound.
    /// </summary>
    public class ResourcePriceEditor : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Label minValueLabel;
        private System.Windows.Forms.Label maxValueLabel;
        private System.Windows.Forms.Label avgValueLabel;
        private int min, max, avg, currentValue;
        private double hourlyUnits;

        private string resourceId;

        private bool settingZero;
        private bool settingBounds;

        private System.Windows.Forms.GroupBox groupBox;
        private System.Windows.Forms.HScrollBar hPriceBar;
        private System.Windows.Forms.NumericUpDown priceEditBox;
        private System.Windows.Forms.CheckBox zeroCheckBox;
        private System.ComponentModel.Container components = null;

        public event PriceChangeEventHandler PriceChange;

        public ResourcePriceEditor()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            min = 0;
            max = 10;
            avg = 5;
            // Starting at -1 makes the midpoint applied just below count as a change.
            currentValue = -1;
            settingZero = false;
            OnPriceBoundsChanged();
        }
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.zeroCheckBox = new System.Windows.Forms.CheckBox();
            this.avgValueLabel = new System.Windows.Forms.Label();
            this.maxValueLabel = new System.Windows.Forms.Label();
            this.minValueLabel = new System.Windows.Forms.Label();
            this.priceEditBox = new System.Windows.Forms.NumericUpDown();
            this.hPriceBar = new System.Windows.Forms.HScrollBar();
            this.groupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.priceEditBox)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox
            // 
            this.groupBox.Controls.Add(this.zeroCheckBox);
            this.groupBox.Controls.Add(this.avgValueLabel);
            this.groupBox.Controls.Add(this.maxValueLabel);
            this.groupBox.Controls.Add(this.minValueLabel);
            this.groupBox.Controls.Add(this.priceEditBox);
            this.groupBox.Controls.Add(this.hPriceBar);
            this.groupBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBox.Location = new System.Drawing.Point(0, 0);
            this.groupBox.Name = "groupBox";
            this.groupBox.Size = new System.Drawing.Size(300, 60);
            this.groupBox.TabIndex = 5;
            this.groupBox.TabStop = false;
            this.groupBox.Text = "Product Price";
            // 
            // zeroCheckBox
            // 
            this.zeroCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.zeroCheckBox.Location = new System.Drawing.Point(248, 16);
            this.zeroCheckBox.Name = "zeroCheckBox";
            this.zeroCheckBox.Size = new System.Drawing.Size(45, 14);
            this.zeroCheckBox.TabIndex = 10;
            this.zeroCheckBox.Text = "0 Cr";
            this.zeroCheckBox.CheckedChanged += new System.EventHandler(this.zeroCheckBox_CheckedChanged);
            // 
            // avgValueLabel
            // 
            this.avgValueLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.avgValueLabel.Location = new System.Drawing.Point(80, 18);
            this.avgValueLabel.Name = "avgValueLabel";
            this.avgValueLabel.Size = new System.Drawing.Size(63, 17);
            this.avgValueLabel.TabIndex = 9;
            this.avgValueLabel.Text = "5000000";
            this.avgValueLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // maxValueLabel
            // 
            this.maxValueLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.maxValueLabel.Location = new System.Drawing.Point(164, 18);
            this.maxValueLabel.Name = "maxValueLabel";
            this.maxValueLabel.Size = new System.Drawing.Size(55, 17);
            this.maxValueLabel.TabIndex = 8;
            this.maxValueLabel.Text = "5000000";
            this.maxValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // minValueLabel
            // 
            this.minValueLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.minValueLabel.Location = new System.Drawing.Point(6, 19);
            this.minValueLabel.Name = "minValueLabel";
            this.minValueLabel.Size = new System.Drawing.Size(60, 17);
            this.minValueLabel.TabIndex = 7;
            this.minValueLabel.Text = "5000000";
            this.minValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // priceEditBox
            // 
            this.priceEditBox.Location = new System.Drawing.Point(224, 36);
            this.priceEditBox.Maximum = new System.Decimal(new int[] {
																		 90000000,
																		 0,
																		 0,
																		 0});
            this.priceEditBox.Name = "priceEditBox";
            this.priceEditBox.Size = new System.Drawing.Size(74, 20);
            this.priceEditBox.TabIndex = 6;
            this.priceEditBox.Value = new System.Decimal(new int[] {
																	   90000000,
																	   0,
																	   0,
																	   0});
            this.priceEditBox.ValueChanged += new System.EventHandler(this.priceEditBox_ValueChanged);
            // 
            // hPriceBar
            // 
            this.hPriceBar.LargeChange = 1;
            this.hPriceBar.Location = new System.Drawing.Point(7, 38);
            this.hPriceBar.Maximum = 30;
            this.hPriceBar.Minimum = 10;
            this.hPriceBar.Name = "hPriceBar";
            this.hPriceBar.Size = new System.Drawing.Size(209, 16);
            this.hPriceBar.TabIndex = 5;
            this.hPriceBar.Value = 20;
            this.hPriceBar.ValueChanged += new System.EventHandler(this.hPriceBar_ValueChanged);
            // 
            // ResourcePriceEditor
            // 
            this.Controls.Add(this.groupBox);
            this.Name = "ResourcePriceEditor";
            this.Size = new System.Drawing.Size(300, 60);
            this.groupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.priceEditBox)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (minValueLabel != null)
                    minValueLabel.Dispose();
                if (maxValueLabel != null)
                    maxValueLabel.Dispose();
                if (avgValueLabel != null)
                    avgValueLabel.Dispose();
                if (groupBox != null)
                    groupBox.Dispose();
                if (hPriceBar != null)
                    hPriceBar.Dispose();
                if (priceEditBox != null)
                    priceEditBox.Dispose();
                if (zeroCheckBox != null)
                    zeroCheckBox.Dispose();
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected void OnPriceBoundsChanged()
        {
            // Integer midpoint, e.g. min 3 and max 8 give 5. Min 0 and max 1 give 0, which
            // OnValueChanged treats as a zero price, so the check box is ticked.
            avg = (min + max) / 2;
            // Mono's scroll bar and up-down box raise ValueChanged when a new bound moves their
            // value; that value is not passed on while the other control still has the old range.
            settingBounds = true;
            try
            {
                hPriceBar.Minimum = min;
                hPriceBar.Maximum = max;
                minValueLabel.Text = min.ToString();
                avgValueLabel.Text = avg.ToString();
                maxValueLabel.Text = max.ToString();
                priceEditBox.Minimum = min;
                priceEditBox.Maximum = max;
            }
            finally
            {
                settingBounds = false;
            }
            // Any earlier price is dropped and the value is reset to the new midpoint.
            OnValueChanged(avg);
        }

        protected void OnValueChanged(int newValue)
        {
            if (newValue != 0)
            {
                // Out-of-range prices fall back to the midpoint, e.g. 40 with bounds 10–30 becomes
                // 20.
                if (newValue < Min || newValue > Max)
                {
                    newValue = avg;
                }
                // Setting a control's value raises its ValueChanged, which re-enters this method
                // with the same value. The inequality checks stop that loop. The inner call
                // already updates currentValue and raises PriceChange, so the outer call does not
                // raise it again.
                if (priceEditBox.Value != (decimal)newValue)
                    priceEditBox.Value = (decimal)newValue;
                if (hPriceBar.Value != newValue)
                    hPriceBar.Value = newValue;
                // If the box was ticked, unticking it from here re-enters through its handler,
                // which re-enables the controls with the price just written to them.
                if (!settingZero)
                {
                    zeroCheckBox.Checked = false;
                }
            }
            else if (!settingZero)
            {
                // The controls keep their last price, so unticking the box later restores it.
                zeroCheckBox.Checked = true;
            }
            if (currentValue != newValue)
            {
                currentValue = newValue;
                if (PriceChange != null)
                    PriceChange(this, EventArgs.Empty);
            }
        }

        private void priceEditBox_ValueChanged(object sender, System.EventArgs e)
        {
            if (!settingBounds)
                OnValueChanged((int)priceEditBox.Value);
        }

        private void hPriceBar_ValueChanged(object sender, System.EventArgs e)
        {
            if (!settingBounds)
                OnValueChanged(hPriceBar.Value);
        }

        private void zeroCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            // While set, OnValueChanged leaves the check box alone, so this handler is not raised
            // again from inside itself.
            settingZero = true;
            try
            {
                bool enabled = !zeroCheckBox.Checked;
                hPriceBar.Enabled = enabled;
                priceEditBox.Enabled = enabled;

                if (!enabled)
                {
                    OnValueChanged(0);
                }
                else
                {
                    OnValueChanged((int)priceEditBox.Value);
                }
            }
            finally
            {
                settingZero = false;
            }
        }

        /// <summary>
        /// Exposes the group box caption as the control's Text, shown and serialized by the
        /// designer.
        /// </summary>
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get
            {
                return groupBox.Text;
            }
            set
            {
                groupBox.Text = value;
            }
        }

        public int Min
        {
            get
            {
                return min;
            }
            set
            {
                // Raising Min above Max lifts Max to match, e.g. Min 20 with Max 10 makes both 20
                // and sets the price to 20.
                min = value;
                if (max < min)
                {
                    max = min;
                }
                OnPriceBoundsChanged();
            }
        }

        public int Max
        {
            get
            {
                return max;
            }
            set
            {
                max = value;
                OnPriceBoundsChanged();
            }
        }

        public int Value
        {
            get
            {
                return currentValue;
            }
            set
            {
                // Goes through the same clamping and syncing as user edits; a value of 0 ticks the
                // check box.
                OnValueChanged(value);
            }
        }

        public string ResourceId
        {
            get
            {
                return resourceId;
            }
            set
            {
                resourceId = value;
            }
        }

        public double HourlyUnits
        {
            get
            {
                return hourlyUnits;
            }
            set
            {
                hourlyUnits = value;
            }
        }
    }
}
