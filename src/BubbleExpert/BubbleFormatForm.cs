/*
 * Edits one BubbleFormat in a modal Windows Forms dialog: Set loads its colors, sizes, shape,
 * numbering and change mode into the controls, and OK parses the boxes back into that object.
 * Colors are packed ARGB uints shown as eight hex digits and converted to and from
 * System.Drawing.Color by two helper methods; the fill slider replaces only the alpha byte. Color
 * picks, leaving a color box and shape clicks write into bubbleFormat at once, while OK parses the
 * remaining boxes, including the fill, stroke and leader-line colors again. KeyPress handlers
 * filter typed characters box by box, and the chosen shape decides whether the height is locked to
 * the width.
 */
namespace BubbleExpert
{
    using System.Windows.Forms;

    /// <summary>
    /// Callers must call Set before showing the form, because until then bubbleFormat and the
    /// controls hold only their defaults; after OK, bChanged and bubbleFormat hold the outcome.
    /// </summary>
    public class BubbleFormatForm : Form
    {
        /// <summary>
        /// Assigned only in btnChange_Click, by comparing bubbleFormat with bubbleFormatOrig
        /// through BubbleFormat's != operator; it stays false when the dialog is cancelled.
        /// </summary>
        public bool bChanged = false;
        private System.ComponentModel.IContainer components = null;
        private Button btnBubbleFillColor;
        private Button btnBubbleStrokeColor;
        private Label labelBubbleStrokeWidth;
        private PictureBox pictureBoxFillColor;
        private PictureBox pictureBoxStrokeColor;
        private Label labelBubbleShapeWidth;
        private TextBox textBoxBubbleShapeWidth;
        private Label labelBubbleShapeHeight;
        private TextBox textBoxBubbleShapeHeight;
        private Label labelFill;
        private Label labelStroke;
        private TextBox textBoxBubbleFillColor;
        private Label labelBubblePixelsW;
        private Label labelBubblePixelsH;
        private TrackBar sliderBubbleFillTransparency;
        private TextBox textBoxBubbleStrokeColor;
        private TextBox textBoxBubbleStrokeWidth;
        private Label labelBubblePixelsSW;
        private Button btnBubbleFontColor;
        private PictureBox pictureBoxFontColor;
        private Label labelBubbleTransparencyFill;
        private Label labelStrokeText;
        private TextBox textBoxBubbleFontColor;
        private Panel panelBubbles;
        private RadioButton radioBtnBubbleShapeCircle;
        private RadioButton radioBtnBubbleShapeEllipse;
        private RadioButton radioBtnBubbleShapeRectangle;
        private RadioButton radioBtnBubbleShapeRectangleRounded;
        private RadioButton radioBtnBubbleShapeTriangle;
        private RadioButton radioBtnBubbleShapePentagon;
        private RadioButton radioBtnBubbleShapeHexagon;
        private Panel panelBubblesShapes;
        private Label labelBubbleNumberIncrement;
        private TextBox textBoxBubbleNumberIncrement;
        private Label labelBubbleStartNumber;
        private TextBox textBoxBubbleStartNumber;
        private Panel panelNumbering;
        private Button btnChange;
        private RadioButton radioBtnBubbleChangeFuture;
        private RadioButton radioBtnBubbleChangeAll;
        private Button btnCancel;
        private PictureBox pictureBoxStrokeColorLL;
        private Label labelStrokeLL;
        private Button btnBubbleStrokeColorLL;
        private TextBox textBoxBubbleStrokeColorLL;
        private Label labelBubbleStrokeWidthLL;
        private TextBox textBoxBubbleStrokeWidthLL;
        private Label labelBubblePixelsSWLL;
        private Label labelLeaderLine;
        private Panel panelLeaderLine;
        private Label labelBubblePixelsAHWLL;
        private TextBox textBoxBubbleArrowHeadWidthLL;
        private Label labelBubbleArrowHeadWidthLL;
        /// <summary>
        /// The object handed to Set; shape clicks, color picks and color-box Leave events write
        /// into it immediately, before OK is pressed.
        /// </summary>
        public BubbleFormat bubbleFormat = new BubbleFormat();
        /// <summary>
        /// Filled in Set by BubbleFormat.Copy from the incoming format and read only as the
        /// baseline for bChanged.
        /// </summary>
        public BubbleFormat bubbleFormatOrig = new BubbleFormat();
        /// <summary>
        /// InitializeComponent has to run before Set, which writes into the controls it creates.
        /// </summary>
        public BubbleFormatForm()
        {
            this.InitializeComponent();
        }

        public void Set(BubbleFormat bfmt)
        {
            this.bubbleFormat = bfmt;

            // Taken before any control is filled, so the baseline holds the values exactly as
            // passed in.
            BubbleFormat.Copy(bfmt, this.bubbleFormatOrig);

            // {0:X8} gives eight uppercase, zero-padded hex digits, e.g. 0x0000FF00 shows as
            // 0000FF00, the length that updateColorBox and validateHex expect.
            this.textBoxBubbleFillColor.Text        = string.Format("{0:X8}", bubbleFormat.uFillColor);
            // The top byte of the fill color is its alpha, 0 to 255, which fits the slider's
            // Maximum of 255; e.g. 0x80336699 >> 24 is 128.
            this.sliderBubbleFillTransparency.Value = System.Convert.ToInt32(bubbleFormat.uFillColor >> 24);
            this.pictureBoxFillColor.BackColor      = UintToColor(bubbleFormat.uFillColor);

            this.textBoxBubbleStrokeColor.Text      = string.Format("{0:X8}", bubbleFormat.uStrokeColor);
            this.pictureBoxStrokeColor.BackColor    = UintToColor(bubbleFormat.uStrokeColor);

            this.textBoxBubbleFontColor.Text        = string.Format("{0:X8}", bubbleFormat.uFontColor);
            this.pictureBoxFontColor.BackColor      = UintToColor(bubbleFormat.uFontColor);

            this.textBoxBubbleStrokeWidth.Text      = bubbleFormat.fStrokeWidth.ToString();

            this.textBoxBubbleStrokeColorLL.Text    = string.Format("{0:X8}", bubbleFormat.uStrokeColorLL);
            this.pictureBoxStrokeColorLL.BackColor  = UintToColor(bubbleFormat.uStrokeColorLL);

            this.textBoxBubbleStrokeWidthLL.Text    = bubbleFormat.fStrokeWidthLL.ToString();
            this.textBoxBubbleArrowHeadWidthLL.Text = bubbleFormat.fArrowHeadWidthLL.ToString();

            this.textBoxBubbleShapeWidth.Text       = bubbleFormat.fShapeWidth.ToString();
            this.textBoxBubbleShapeHeight.Text      = bubbleFormat.fShapeHeight.ToString();

            // For each of the seven listed shapes exactly one of these comparisons is true, so one
            // shape button ends up checked.
            this.radioBtnBubbleShapeCircle.Checked  =  bubbleFormat.shape == BubbleFormat.shapesENUM.circle;
            this.radioBtnBubbleShapeEllipse.Checked =  bubbleFormat.shape == BubbleFormat.shapesENUM.ellipse;
            this.radioBtnBubbleShapeRectangle.Checked = bubbleFormat.shape == BubbleFormat.shapesENUM.rectangle;
            this.radioBtnBubbleShapeRectangleRounded.Checked = bubbleFormat.shape == BubbleFormat.shapesENUM.roundedRect;
            this.radioBtnBubbleShapePentagon.Checked = bubbleFormat.shape == BubbleFormat.shapesENUM.pentagon;
            this.radioBtnBubbleShapeHexagon.Checked = bubbleFormat.shape == BubbleFormat.shapesENUM.hexagon;
            this.radioBtnBubbleShapeTriangle.Checked  =  bubbleFormat.shape == BubbleFormat.shapesENUM.triangle;
           
            //set initial numbering
            this.textBoxBubbleStartNumber.Text      = bubbleFormat.uStartNumber.ToString();
            this.textBoxBubbleNumberIncrement.Text  = bubbleFormat.uNumberIncrement.ToString();
            
            //Set Change Type
            this.radioBtnBubbleChangeFuture.Checked = bubbleFormat.bChangeFuture;
            this.radioBtnBubbleChangeAll.Checked = !bubbleFormat.bChangeFuture;

            // Runs last because, for circle, triangle, pentagon and hexagon, it copies the width
            // box into the height box, which needs the width text already loaded.
            this.setReadOnly();
        }
        #region Set
        /// <summary>
        /// Circle, triangle, pentagon and hexagon keep height equal to width: the height box is
        /// made read-only and overwritten with the width text, e.g. width 40 forces height 40. Any
        /// other shape unlocks the box and keeps whatever height it holds.
        /// </summary>
        private void setReadOnly()
        {
            if (bubbleFormat.shape == BubbleFormat.shapesENUM.circle ||
                bubbleFormat.shape == BubbleFormat.shapesENUM.triangle ||
                bubbleFormat.shape == BubbleFormat.shapesENUM.pentagon ||
                bubbleFormat.shape == BubbleFormat.shapesENUM.hexagon)
            {
                this.textBoxBubbleShapeHeight.ReadOnly = true;
                this.textBoxBubbleShapeHeight.Text = this.textBoxBubbleShapeWidth.Text;
            }
            else
            {
                this.textBoxBubbleShapeHeight.ReadOnly = false;
            }
        }
        #endregion
        #region OnChange
        
        /// <summary>
        /// Shared Click handler for all seven shape buttons; it maps the sender to its shapesENUM
        /// value and stores it in bubbleFormat at once. setReadOnly reads that new shape, so it
        /// must run after the assignment.
        /// </summary>
        private void radioBubbleShape_Click(object sender, System.EventArgs e)
        {
            RadioButton radioBtn = sender as RadioButton;

            if (radioBtn == this.radioBtnBubbleShapeCircle)
            {
                bubbleFormat.shape = BubbleFormat.shapesENUM.circle;
            }
            else if (radioBtn == this.radioBtnBubbleShapeEllipse)
            {
                bubbleFormat.shape = BubbleFormat.shapesENUM.ellipse;
            }
            else if (radioBtn == this.radioBtnBubbleShapeRectangle)
            {
                bubbleFormat.shape = BubbleFormat.shapesENUM.rectangle;
            }
            else if (radioBtn == this.radioBtnBubbleShapeRectangleRounded)
            {
                bubbleFormat.shape = BubbleFormat.shapesENUM.roundedRect;
            }
            else if (radioBtn == this.radioBtnBubbleShapeTriangle)
            {
                bubbleFormat.shape = BubbleFormat.shapesENUM.triangle;
            }
            else if (radioBtn == this.radioBtnBubbleShapePentagon)
            {
                bubbleFormat.shape = BubbleFormat.shapesENUM.pentagon;
            }
            else if (radioBtn == this.radioBtnBubbleShapeHexagon)
            {
                bubbleFormat.shape = BubbleFormat.shapesENUM.hexagon;
            }
            foreach (object control in panelBubbles.Controls)
            {
                if (control is RadioButton && radioBtn.Checked && radioBtn != (RadioButton)control)
                    ((RadioButton)control).Checked = !radioBtn.Checked;
            }

            this.setReadOnly();
        }

        private void btnChange_Click(object sender, System.EventArgs e)
        {
            // A box that holds no number, such as an empty one or a count above 65535, is
            // refused and the dialog stays open; OK closes it only once every box is read.
            try
            {
                // Hex boxes parse with base 16, so lowercase digits work too; the font color box
                // is not parsed here, so its value comes only from the picker or its Leave
                // handler.
                bubbleFormat.uFillColor = System.Convert.ToUInt32(this.textBoxBubbleFillColor.Text, 16);
                bubbleFormat.uStrokeColor = System.Convert.ToUInt32(this.textBoxBubbleStrokeColor.Text, 16);
                // Sizes and widths pass through double into float; an empty box throws here and is
                // reported by the catch.
                bubbleFormat.fStrokeWidth = (float)System.Convert.ToDouble(this.textBoxBubbleStrokeWidth.Text);

                bubbleFormat.fShapeWidth  = (float)System.Convert.ToDouble(this.textBoxBubbleShapeWidth.Text);
                bubbleFormat.fShapeHeight = (float)System.Convert.ToDouble(this.textBoxBubbleShapeHeight.Text);

                bubbleFormat.uStartNumber = System.Convert.ToUInt16(this.textBoxBubbleStartNumber.Text);
                bubbleFormat.uNumberIncrement = System.Convert.ToUInt16(this.textBoxBubbleNumberIncrement.Text);
                // Font size follows the smaller side: width 84 and height 126 give 84 / 42 = 2. It
                // is computed only after both sizes have parsed.
                float size = System.Math.Min(bubbleFormat.fShapeWidth, bubbleFormat.fShapeHeight) / 42;
                bubbleFormat.fFontSize = size;

                bubbleFormat.uStrokeColorLL    = System.Convert.ToUInt32(this.textBoxBubbleStrokeColorLL.Text, 16);
                bubbleFormat.fStrokeWidthLL    = (float)System.Convert.ToDouble(this.textBoxBubbleStrokeWidthLL.Text);
                bubbleFormat.fArrowHeadWidthLL = (float)System.Convert.ToDouble(this.textBoxBubbleArrowHeadWidthLL.Text);
            }
            catch (System.Exception ex)
            {
                // Fields assigned before the failing box keep their new values, since the
                // assignments run in order and nothing is rolled back.
                MessageBox.Show(ex.Message);
                return;
            }

            // Read only after every box has parsed, so a failed OK leaves bChangeFuture as it was.
            bubbleFormat.bChangeFuture = radioBtnBubbleChangeFuture.Checked;
            

            this.bChanged = bubbleFormat != bubbleFormatOrig;
            // In a modal dialog, setting DialogResult closes the form and returns OK to the
            // caller.
            this.DialogResult = DialogResult.OK;

        }

        /// <summary>
        /// Closing is handled by btnCancel.DialogResult = Cancel, set in InitializeComponent, so
        /// this handler needs no code.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
        }

        private void btnBubbleFillColor_Click(object sender, System.EventArgs e)
        {
            this.getColorPicker(ref this.bubbleFormat.uFillColor, this.textBoxBubbleFillColor, this.pictureBoxFillColor);
            // Runs right after the picker so the slider's alpha replaces the alpha of the picked
            // color; e.g. slider 128 and a pick of 0xFF336699 end as 0x80336699.
            this.changeTransparency(ref this.bubbleFormat.uFillColor, this.textBoxBubbleFillColor, this.pictureBoxFillColor, this.sliderBubbleFillTransparency);
        }

        private void btnBubbleStrokeColor_Click(object sender, System.EventArgs e)
        {
            // Stroke, font and leader-line colors have no slider, so whatever alpha the picker
            // returns is kept.
            this.getColorPicker(ref this.bubbleFormat.uStrokeColor, this.textBoxBubbleStrokeColor, this.pictureBoxStrokeColor);
        }

        private void btnBubbleFontColor_Click(object sender, System.EventArgs e)
        {
            this.getColorPicker(ref this.bubbleFormat.uFontColor, this.textBoxBubbleFontColor, this.pictureBoxFontColor);
        }

        private void btnBubbleStrokeColorLL_Click(object sender, System.EventArgs e)
        {
            this.getColorPicker(ref this.bubbleFormat.uStrokeColorLL, this.textBoxBubbleStrokeColorLL, this.pictureBoxStrokeColorLL);
        }

        #endregion
        #region OnInput
        private void textBoxBubbleFillColor_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Hex digits only, up to eight characters; see validateHex.
            e.Handled = this.validateHex(e.KeyChar, this.textBoxBubbleFillColor);
        }

        private void textBoxBubbleStrokeColor_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = this.validateHex(e.KeyChar, this.textBoxBubbleStrokeColor);
        }

        private void textBoxBubbleFontColor_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = this.validateHex(e.KeyChar, this.textBoxBubbleFontColor);
        }

        private void textBoxBubbleStrokeColorLL_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = this.validateHex(e.KeyChar, this.textBoxBubbleStrokeColorLL);
        }

        private void textBoxBubbleStrokeWidth_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = this.validateDecimal(e.KeyChar);
        }
        
        private void textBoxBubbleShapeWidth_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = this.validateDecimal(e.KeyChar);
        }

        /// <summary>
        /// Keeps the read-only height in step when the width is edited for the four shapes whose
        /// height follows the width.
        /// </summary>
        private void textBoxBubbleShapeWidth_Leave(object sender, System.EventArgs e)
        {
            if (bubbleFormat.shape == BubbleFormat.shapesENUM.circle || 
                bubbleFormat.shape == BubbleFormat.shapesENUM.triangle || 
                bubbleFormat.shape == BubbleFormat.shapesENUM.pentagon ||
                bubbleFormat.shape == BubbleFormat.shapesENUM.hexagon) 
            {
                this.textBoxBubbleShapeHeight.Text = this.textBoxBubbleShapeWidth.Text;
            }
        }
        

        private void textBoxBubbleShapeHeight_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = this.validateDecimal(e.KeyChar);
        }

        /// <summary>
        /// Digits only; the upper limit is enforced later when ToUInt16 parses the box on OK.
        /// </summary>
        private void textBoxBubbleStartNumber_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = this.validateInteger(e.KeyChar);
        }

        private void textBoxBubbleNumberIncrement_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = this.validateInteger(e.KeyChar);
        }

        private void textBoxBubbleStrokeWidthLL_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = this.validateDecimal(e.KeyChar);
        }
        #endregion
        #region OnLeave
        private void textBoxBubbleFillColor_Leave(object sender, System.EventArgs e)
        {
            // Leaving a color box commits its text into bubbleFormat through the ref field and
            // repaints the swatch.
            this.updateColorBox(ref this.bubbleFormat.uFillColor, this.textBoxBubbleFillColor, this.pictureBoxFillColor);
        }

        private void textBoxBubbleStrokeColor_Leave(object sender, System.EventArgs e)
        {
            this.updateColorBox(ref this.bubbleFormat.uStrokeColor, this.textBoxBubbleStrokeColor, this.pictureBoxStrokeColor);
        }

        private void textBoxBubbleStrokeColorLL_Leave(object sender, System.EventArgs e)
        {
            this.updateColorBox(ref this.bubbleFormat.uStrokeColorLL, this.textBoxBubbleStrokeColorLL, this.pictureBoxStrokeColorLL);
        }

        private void textBoxBubbleFontColor_Leave(object sender, System.EventArgs e)
        {
            this.updateColorBox(ref this.bubbleFormat.uFontColor, this.textBoxBubbleFontColor, this.pictureBoxFontColor);
        }
        #endregion

        #region OnScroll
        private void sliderBubbleFillTransparency_Scroll(object sender, System.EventArgs e)
        {
            // Each scroll step rewrites uFillColor, its text box and swatch with the slider's
            // alpha.
            this.changeTransparency(ref this.bubbleFormat.uFillColor, this.textBoxBubbleFillColor, this.pictureBoxFillColor, this.sliderBubbleFillTransparency);
        }
        #endregion
        #region Common_Methods
        /// <summary>
        /// Keeps R, G and B of uColor, takes A from the slider, then writes the result back through
        /// ref and to the swatch and text box; e.g. uColor 0xFF336699 with slider 64 gives A 0x40
        /// and 0x40336699.
        /// </summary>
        private void changeTransparency(ref uint uColor, TextBox txtBox, PictureBox picBox, TrackBar slider)
        {
            byte A = (byte)slider.Value;
            // Each cast keeps only the low eight bits after the shift, so 0xFF336699 >> 16 is
            // 0xFF33, which becomes 0x33.
            byte R = (byte)(uColor >> 16);
            byte G = (byte)(uColor >> 8);
            byte B = (byte)(uColor);

            System.Drawing.Color color = System.Drawing.Color.FromArgb(A, R, G, B);
            uColor = ColorToUint(color);

            picBox.BackColor = color;

            txtBox.Text = string.Format("{0:X8}", uColor);

        }

        /// <summary>
        /// Text shorter than eight characters is refused with a message and replaced by the stored
        /// value, so uColor keeps it; e.g. FF00 reverts to the previous color. Otherwise the text
        /// is parsed as hex and stored. The swatch is repainted in both cases.
        /// </summary>
        private void updateColorBox(ref uint uColor, TextBox txtBox, PictureBox picBox)
        {
            if (txtBox.Text.Length < 8)
            {
                MessageBox.Show("Color must be 8 digit ARGB color - first 2 digits are the alpha value");
                txtBox.Text = string.Format("{0:X8}", uColor);
            }
            else
            {
                uColor = System.Convert.ToUInt32(txtBox.Text, 16);
            }
            picBox.BackColor = UintToColor(uColor);
        }

        /// <summary>
        /// Unpacks a 0xAARRGGBB uint: 0x80336699 gives A 128, R 51, G 102, B 153.
        /// </summary>
        private System.Drawing.Color UintToColor(uint uColor)
        {
            byte A = (byte)(uColor >> 24);
            byte R = (byte)(uColor >> 16);
            byte G = (byte)(uColor >> 8);
            byte B = (byte)(uColor);
            return System.Drawing.Color.FromArgb(A, R, G, B);
        }

        /// <summary>
        /// Inverse of UintToColor; each byte is widened to uint before shifting, so an alpha of 128
        /// or more fills the top bits without passing through a signed int. A 0x80, R 0x33, G 0x66,
        /// B 0x99 pack to 0x80336699.
        /// </summary>
        private uint ColorToUint(System.Drawing.Color color)
        {
            return ((uint)color.A << 24) | ((uint)color.R << 16) | ((uint)color.G << 8) | (uint)color.B;
        }


        /// <summary>
        /// Opens a ColorDialog preset to the current color and the format's saved custom colors;
        /// only OK changes uColor, the swatch and the text. The custom-color array is stored back
        /// as a cloned array whatever the dialog returns, so colors added during a cancelled pick
        /// are kept too. The dialog is disposed before returning.
        /// </summary>
        private void getColorPicker(ref uint uColor, TextBox txtBox, PictureBox picBox)
        {
            System.Windows.Forms.ColorDialog colorPicker = new System.Windows.Forms.ColorDialog();

            colorPicker.AllowFullOpen  = true;
            colorPicker.CustomColors   = this.bubbleFormat.customColors;
            colorPicker.AnyColor       = true;
            colorPicker.FullOpen       = true;
            colorPicker.Color          = this.UintToColor(uColor);

            if (colorPicker.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                uColor = ColorToUint(colorPicker.Color);
                picBox.BackColor = colorPicker.Color;
                txtBox.Text = string.Format("{0:X8}", uColor);
            }
            this.bubbleFormat.customColors = (int[])colorPicker.CustomColors.Clone();
            colorPicker.Dispose();

        }

        private bool validateAlphabetic(char c)
        {
            return (c != '\b' && (!System.Text.RegularExpressions.Regex.IsMatch(c.ToString(), "^[a-zA-Z]$")));
        }

        private bool validateSingleLetter(char c, TextBox txtBox)
        {
            return (c != '\b' && (txtBox.Text.Length >= 1 || !System.Text.RegularExpressions.Regex.IsMatch(c.ToString(), "^[a-zA-Z]")));
        }

        private bool validateSingleLetterLC(char c, TextBox txtBox)
        {
            return (c != '\b' && (txtBox.Text.Length >= 1 || !System.Text.RegularExpressions.Regex.IsMatch(c.ToString(), "^[a-z]")));
        }

        /// <summary>
        /// Every validate method returns true to reject the key, because Handled = true suppresses
        /// the character. Backspace ('\b') is always let through.
        /// </summary>
        private bool validateDecimal(char c)
        {
            // Checked one character at a time, so any digit or a dot is accepted; several dots can
            // still be typed and are caught only when OK parses the box.
            return (c != '\b' && !System.Text.RegularExpressions.Regex.IsMatch(c.ToString(), @"^[0-9]*\.?[0-9]*$"));
        }

        private bool validateHex(char c, TextBox txtBox)
        {
            // Once the box holds eight characters every key but Backspace is refused, even with
            // text selected, so a full box must first be shortened; otherwise only 0-9, A-F and
            // a-f pass.
            return (c != '\b' && (txtBox.Text.Length >= 8 || !System.Text.RegularExpressions.Regex.IsMatch(c.ToString(), "^[0-9A-Fa-f]+$")));
        }

        private bool validateInteger(char c)
        {
            // Only 0-9 pass, so no minus sign or decimal point can be typed into the numbering
            // boxes.
            return (c != '\b' && System.Text.RegularExpressions.Regex.IsMatch(c.ToString(), "^[0-9]+$") == false);
        }
        #endregion

        private void btnResetStartLetter_Click(object sender, System.EventArgs e)
        {
        }

        private void radioSubBubble_Click(object sender, System.EventArgs e)
        {

        }

        private void textBoxBubbleStartLetter_KeyPress(object sender, KeyPressEventArgs e)
        {

        }

        /// <summary>
        /// Frees the designer component container when disposing, then lets the base form release
        /// its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates every control, sets positions and defaults, wires the KeyPress, Leave, Click and
        /// Scroll handlers above, and nests controls in the four panels, with layout suspended
        /// during setup and resumed at the end. The shape buttons sit together in
        /// panelBubblesShapes with circle checked at start, the slider runs from 0 to 255 starting
        /// at 255, and the arrow-head width box gets no handlers, so its text is checked only when
        /// OK parses it.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BubbleFormatForm));
            this.btnBubbleFillColor = new Button();
            this.btnBubbleStrokeColor = new Button();
            this.labelBubbleStrokeWidth = new Label();
            this.labelBubbleShapeWidth = new Label();
            this.textBoxBubbleShapeWidth = new TextBox();
            this.labelBubbleShapeHeight = new Label();
            this.textBoxBubbleShapeHeight = new TextBox();
            this.labelFill = new Label();
            this.labelStroke = new Label();
            this.textBoxBubbleFillColor = new TextBox();
            this.labelBubblePixelsW = new Label();
            this.labelBubblePixelsH = new Label();
            this.sliderBubbleFillTransparency = new TrackBar();
            this.textBoxBubbleStrokeColor = new TextBox();
            this.textBoxBubbleStrokeWidth = new TextBox();
            this.labelBubblePixelsSW = new Label();
            this.btnBubbleFontColor = new Button();
            this.labelBubbleTransparencyFill = new Label();
            this.labelStrokeText = new Label();
            this.textBoxBubbleFontColor = new TextBox();
            this.panelBubbles = new Panel();
            this.pictureBoxFontColor = new PictureBox();
            this.pictureBoxStrokeColor = new PictureBox();
            this.pictureBoxFillColor = new PictureBox();
            this.panelBubblesShapes = new Panel();
            this.radioBtnBubbleShapeHexagon = new RadioButton();
            this.radioBtnBubbleShapePentagon = new RadioButton();
            this.radioBtnBubbleShapeTriangle = new RadioButton();
            this.radioBtnBubbleShapeRectangleRounded = new RadioButton();
            this.radioBtnBubbleShapeRectangle = new RadioButton();
            this.radioBtnBubbleShapeEllipse = new RadioButton();
            this.radioBtnBubbleShapeCircle = new RadioButton();
            this.labelBubbleNumberIncrement = new Label();
            this.textBoxBubbleNumberIncrement = new TextBox();
            this.labelBubbleStartNumber = new Label();
            this.textBoxBubbleStartNumber = new TextBox();
            this.panelNumbering = new Panel();
            this.btnChange = new Button();
            this.radioBtnBubbleChangeFuture = new RadioButton();
            this.radioBtnBubbleChangeAll = new RadioButton();
            this.btnCancel = new Button();
            this.labelStrokeLL = new Label();
            this.btnBubbleStrokeColorLL = new Button();
            this.textBoxBubbleStrokeColorLL = new TextBox();
            this.labelBubbleStrokeWidthLL = new Label();
            this.textBoxBubbleStrokeWidthLL = new TextBox();
            this.labelBubblePixelsSWLL = new Label();
            this.labelLeaderLine = new Label();
            this.panelLeaderLine = new Panel();
            this.pictureBoxStrokeColorLL = new PictureBox();
            this.labelBubblePixelsAHWLL = new Label();
            this.textBoxBubbleArrowHeadWidthLL = new TextBox();
            this.labelBubbleArrowHeadWidthLL = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.sliderBubbleFillTransparency)).BeginInit();
            this.panelBubbles.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFontColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxStrokeColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFillColor)).BeginInit();
            this.panelBubblesShapes.SuspendLayout();
            this.panelNumbering.SuspendLayout();
            this.panelLeaderLine.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxStrokeColorLL)).BeginInit();
            this.SuspendLayout();
            // 
            // btnBubbleFillColor
            // 
            this.btnBubbleFillColor.Location = new System.Drawing.Point(13, 8);
            this.btnBubbleFillColor.Name = "btnBubbleFillColor";
            this.btnBubbleFillColor.Size = new System.Drawing.Size(48, 23);
            this.btnBubbleFillColor.TabIndex = 24;
            this.btnBubbleFillColor.Text = "fill ";
            this.btnBubbleFillColor.UseVisualStyleBackColor = true;
            this.btnBubbleFillColor.Click += new System.EventHandler(this.btnBubbleFillColor_Click);
            // 
            // btnBubbleStrokeColor
            // 
            this.btnBubbleStrokeColor.Location = new System.Drawing.Point(13, 73);
            this.btnBubbleStrokeColor.Name = "btnBubbleStrokeColor";
            this.btnBubbleStrokeColor.Size = new System.Drawing.Size(48, 23);
            this.btnBubbleStrokeColor.TabIndex = 25;
            this.btnBubbleStrokeColor.Text = "stroke";
            this.btnBubbleStrokeColor.UseVisualStyleBackColor = true;
            this.btnBubbleStrokeColor.Click += new System.EventHandler(this.btnBubbleStrokeColor_Click);
            // 
            // labelBubbleStrokeWidth
            // 
            this.labelBubbleStrokeWidth.AutoSize = true;
            this.labelBubbleStrokeWidth.Location = new System.Drawing.Point(40, 146);
            this.labelBubbleStrokeWidth.Name = "labelBubbleStrokeWidth";
            this.labelBubbleStrokeWidth.Size = new System.Drawing.Size(64, 13);
            this.labelBubbleStrokeWidth.TabIndex = 26;
            this.labelBubbleStrokeWidth.Text = "stroke width";
            // 
            // labelBubbleShapeWidth
            // 
            this.labelBubbleShapeWidth.AutoSize = true;
            this.labelBubbleShapeWidth.Location = new System.Drawing.Point(40, 172);
            this.labelBubbleShapeWidth.Name = "labelBubbleShapeWidth";
            this.labelBubbleShapeWidth.Size = new System.Drawing.Size(64, 13);
            this.labelBubbleShapeWidth.TabIndex = 39;
            this.labelBubbleShapeWidth.Text = "shape width";
            // 
            // textBoxBubbleShapeWidth
            // 
            this.textBoxBubbleShapeWidth.Location = new System.Drawing.Point(106, 169);
            this.textBoxBubbleShapeWidth.Name = "textBoxBubbleShapeWidth";
            this.textBoxBubbleShapeWidth.Size = new System.Drawing.Size(44, 20);
            this.textBoxBubbleShapeWidth.TabIndex = 16;
            this.textBoxBubbleShapeWidth.KeyPress += new KeyPressEventHandler(this.textBoxBubbleShapeWidth_KeyPress);
            this.textBoxBubbleShapeWidth.Leave += new System.EventHandler(this.textBoxBubbleShapeWidth_Leave);
            // 
            // labelBubbleShapeHeight
            // 
            this.labelBubbleShapeHeight.AutoSize = true;
            this.labelBubbleShapeHeight.Location = new System.Drawing.Point(37, 198);
            this.labelBubbleShapeHeight.Name = "labelBubbleShapeHeight";
            this.labelBubbleShapeHeight.Size = new System.Drawing.Size(68, 13);
            this.labelBubbleShapeHeight.TabIndex = 41;
            this.labelBubbleShapeHeight.Text = "shape height";
            // 
            // textBoxBubbleShapeHeight
            // 
            this.textBoxBubbleShapeHeight.Location = new System.Drawing.Point(106, 195);
            this.textBoxBubbleShapeHeight.Name = "textBoxBubbleShapeHeight";
            this.textBoxBubbleShapeHeight.Size = new System.Drawing.Size(44, 20);
            this.textBoxBubbleShapeHeight.TabIndex = 17;
            this.textBoxBubbleShapeHeight.KeyPress += new KeyPressEventHandler(this.textBoxBubbleShapeHeight_KeyPress);
            // 
            // labelFill
            // 
            this.labelFill.AutoSize = true;
            this.labelFill.Location = new System.Drawing.Point(90, 13);
            this.labelFill.Name = "labelFill";
            this.labelFill.Size = new System.Drawing.Size(14, 13);
            this.labelFill.TabIndex = 45;
            this.labelFill.Text = "#";
            // 
            // labelStroke
            // 
            this.labelStroke.AutoSize = true;
            this.labelStroke.Location = new System.Drawing.Point(90, 78);
            this.labelStroke.Name = "labelStroke";
            this.labelStroke.Size = new System.Drawing.Size(14, 13);
            this.labelStroke.TabIndex = 46;
            this.labelStroke.Text = "#";
            // 
            // textBoxBubbleFillColor
            // 
            this.textBoxBubbleFillColor.Location = new System.Drawing.Point(106, 9);
            this.textBoxBubbleFillColor.Name = "textBoxBubbleFillColor";
            this.textBoxBubbleFillColor.Size = new System.Drawing.Size(64, 20);
            this.textBoxBubbleFillColor.TabIndex = 12;
            this.textBoxBubbleFillColor.KeyPress += new KeyPressEventHandler(this.textBoxBubbleFillColor_KeyPress);
            this.textBoxBubbleFillColor.Leave += new System.EventHandler(this.textBoxBubbleFillColor_Leave);
            // 
            // labelBubblePixelsW
            // 
            this.labelBubblePixelsW.AutoSize = true;
            this.labelBubblePixelsW.Location = new System.Drawing.Point(153, 172);
            this.labelBubblePixelsW.Name = "labelBubblePixelsW";
            this.labelBubblePixelsW.Size = new System.Drawing.Size(33, 13);
            this.labelBubblePixelsW.TabIndex = 49;
            this.labelBubblePixelsW.Text = "pixels";
            // 
            // labelBubblePixelsH
            // 
            this.labelBubblePixelsH.AutoSize = true;
            this.labelBubblePixelsH.Location = new System.Drawing.Point(153, 198);
            this.labelBubblePixelsH.Name = "labelBubblePixelsH";
            this.labelBubblePixelsH.Size = new System.Drawing.Size(33, 13);
            this.labelBubblePixelsH.TabIndex = 50;
            this.labelBubblePixelsH.Text = "pixels";
            // 
            // sliderBubbleFillTransparency
            // 
            this.sliderBubbleFillTransparency.Location = new System.Drawing.Point(97, 47);
            this.sliderBubbleFillTransparency.Margin = new Padding(0);
            this.sliderBubbleFillTransparency.Maximum = 255;
            this.sliderBubbleFillTransparency.Name = "sliderBubbleFillTransparency";
            this.sliderBubbleFillTransparency.Size = new System.Drawing.Size(80, 45);
            this.sliderBubbleFillTransparency.TabIndex = 58;
            this.sliderBubbleFillTransparency.TickStyle = TickStyle.None;
            this.sliderBubbleFillTransparency.Value = 255;
            this.sliderBubbleFillTransparency.Scroll += new System.EventHandler(this.sliderBubbleFillTransparency_Scroll);
            // 
            // textBoxBubbleStrokeColor
            // 
            this.textBoxBubbleStrokeColor.Location = new System.Drawing.Point(106, 74);
            this.textBoxBubbleStrokeColor.Name = "textBoxBubbleStrokeColor";
            this.textBoxBubbleStrokeColor.Size = new System.Drawing.Size(64, 20);
            this.textBoxBubbleStrokeColor.TabIndex = 13;
            this.textBoxBubbleStrokeColor.KeyPress += new KeyPressEventHandler(this.textBoxBubbleStrokeColor_KeyPress);
            this.textBoxBubbleStrokeColor.Leave += new System.EventHandler(this.textBoxBubbleStrokeColor_Leave);
            // 
            // textBoxBubbleStrokeWidth
            // 
            this.textBoxBubbleStrokeWidth.Location = new System.Drawing.Point(106, 143);
            this.textBoxBubbleStrokeWidth.Name = "textBoxBubbleStrokeWidth";
            this.textBoxBubbleStrokeWidth.Size = new System.Drawing.Size(44, 20);
            this.textBoxBubbleStrokeWidth.TabIndex = 15;
            this.textBoxBubbleStrokeWidth.KeyPress += new KeyPressEventHandler(this.textBoxBubbleStrokeWidth_KeyPress);
            // 
            // labelBubblePixelsSW
            // 
            this.labelBubblePixelsSW.AutoSize = true;
            this.labelBubblePixelsSW.Location = new System.Drawing.Point(153, 146);
            this.labelBubblePixelsSW.Name = "labelBubblePixelsSW";
            this.labelBubblePixelsSW.Size = new System.Drawing.Size(33, 13);
            this.labelBubblePixelsSW.TabIndex = 62;
            this.labelBubblePixelsSW.Text = "pixels";
            // 
            // btnBubbleFontColor
            // 
            this.btnBubbleFontColor.Location = new System.Drawing.Point(13, 105);
            this.btnBubbleFontColor.Name = "btnBubbleFontColor";
            this.btnBubbleFontColor.Size = new System.Drawing.Size(48, 23);
            this.btnBubbleFontColor.TabIndex = 64;
            this.btnBubbleFontColor.Text = "text";
            this.btnBubbleFontColor.UseVisualStyleBackColor = true;
            this.btnBubbleFontColor.Click += new System.EventHandler(this.btnBubbleFontColor_Click);
            // 
            // labelBubbleTransparencyFill
            // 
            this.labelBubbleTransparencyFill.AutoSize = true;
            this.labelBubbleTransparencyFill.Location = new System.Drawing.Point(103, 34);
            this.labelBubbleTransparencyFill.Name = "labelBubbleTransparencyFill";
            this.labelBubbleTransparencyFill.Size = new System.Drawing.Size(68, 13);
            this.labelBubbleTransparencyFill.TabIndex = 63;
            this.labelBubbleTransparencyFill.Text = "transparency";
            // 
            // labelStrokeText
            // 
            this.labelStrokeText.AutoSize = true;
            this.labelStrokeText.Location = new System.Drawing.Point(90, 110);
            this.labelStrokeText.Name = "labelStrokeText";
            this.labelStrokeText.Size = new System.Drawing.Size(14, 13);
            this.labelStrokeText.TabIndex = 66;
            this.labelStrokeText.Text = "#";
            // 
            // textBoxBubbleFontColor
            // 
            this.textBoxBubbleFontColor.Location = new System.Drawing.Point(106, 106);
            this.textBoxBubbleFontColor.Name = "textBoxBubbleFontColor";
            this.textBoxBubbleFontColor.Size = new System.Drawing.Size(64, 20);
            this.textBoxBubbleFontColor.TabIndex = 14;
            this.textBoxBubbleFontColor.KeyPress += new KeyPressEventHandler(this.textBoxBubbleFontColor_KeyPress);
            this.textBoxBubbleFontColor.Leave += new System.EventHandler(this.textBoxBubbleFontColor_Leave);
            // 
            // panelBubbles
            // 
            this.panelBubbles.BackColor = System.Drawing.SystemColors.Control;
            this.panelBubbles.BorderStyle = BorderStyle.FixedSingle;
            this.panelBubbles.Controls.Add(this.textBoxBubbleFontColor);
            this.panelBubbles.Controls.Add(this.labelStrokeText);
            this.panelBubbles.Controls.Add(this.labelBubbleTransparencyFill);
            this.panelBubbles.Controls.Add(this.pictureBoxFontColor);
            this.panelBubbles.Controls.Add(this.btnBubbleFontColor);
            this.panelBubbles.Controls.Add(this.labelBubblePixelsSW);
            this.panelBubbles.Controls.Add(this.textBoxBubbleStrokeWidth);
            this.panelBubbles.Controls.Add(this.textBoxBubbleStrokeColor);
            this.panelBubbles.Controls.Add(this.sliderBubbleFillTransparency);
            this.panelBubbles.Controls.Add(this.labelBubblePixelsH);
            this.panelBubbles.Controls.Add(this.labelBubblePixelsW);
            this.panelBubbles.Controls.Add(this.textBoxBubbleFillColor);
            this.panelBubbles.Controls.Add(this.labelStroke);
            this.panelBubbles.Controls.Add(this.labelFill);
            this.panelBubbles.Controls.Add(this.textBoxBubbleShapeHeight);
            this.panelBubbles.Controls.Add(this.labelBubbleShapeHeight);
            this.panelBubbles.Controls.Add(this.textBoxBubbleShapeWidth);
            this.panelBubbles.Controls.Add(this.labelBubbleShapeWidth);
            this.panelBubbles.Controls.Add(this.pictureBoxStrokeColor);
            this.panelBubbles.Controls.Add(this.pictureBoxFillColor);
            this.panelBubbles.Controls.Add(this.labelBubbleStrokeWidth);
            this.panelBubbles.Controls.Add(this.btnBubbleStrokeColor);
            this.panelBubbles.Controls.Add(this.btnBubbleFillColor);
            this.panelBubbles.Location = new System.Drawing.Point(174, 12);
            this.panelBubbles.Name = "panelBubbles";
            this.panelBubbles.Size = new System.Drawing.Size(196, 228);
            this.panelBubbles.TabIndex = 18;
            // 
            // pictureBoxFontColor
            // 
            this.pictureBoxFontColor.BackColor = System.Drawing.Color.Black;
            this.pictureBoxFontColor.BorderStyle = BorderStyle.Fixed3D;
            this.pictureBoxFontColor.Location = new System.Drawing.Point(65, 106);
            this.pictureBoxFontColor.Name = "pictureBoxFontColor";
            this.pictureBoxFontColor.Size = new System.Drawing.Size(21, 22);
            this.pictureBoxFontColor.TabIndex = 65;
            this.pictureBoxFontColor.TabStop = false;
            // 
            // pictureBoxStrokeColor
            // 
            this.pictureBoxStrokeColor.BackColor = System.Drawing.Color.Black;
            this.pictureBoxStrokeColor.BorderStyle = BorderStyle.Fixed3D;
            this.pictureBoxStrokeColor.Location = new System.Drawing.Point(65, 74);
            this.pictureBoxStrokeColor.Name = "pictureBoxStrokeColor";
            this.pictureBoxStrokeColor.Size = new System.Drawing.Size(21, 22);
            this.pictureBoxStrokeColor.TabIndex = 29;
            this.pictureBoxStrokeColor.TabStop = false;
            // 
            // pictureBoxFillColor
            // 
            this.pictureBoxFillColor.BackColor = System.Drawing.Color.AliceBlue;
            this.pictureBoxFillColor.BorderStyle = BorderStyle.Fixed3D;
            this.pictureBoxFillColor.Location = new System.Drawing.Point(65, 9);
            this.pictureBoxFillColor.Name = "pictureBoxFillColor";
            this.pictureBoxFillColor.Size = new System.Drawing.Size(21, 22);
            this.pictureBoxFillColor.TabIndex = 28;
            this.pictureBoxFillColor.TabStop = false;
            // 
            // panelBubblesShapes
            // 
            this.panelBubblesShapes.BorderStyle = BorderStyle.FixedSingle;
            this.panelBubblesShapes.Controls.Add(this.radioBtnBubbleShapeHexagon);
            this.panelBubblesShapes.Controls.Add(this.radioBtnBubbleShapePentagon);
            this.panelBubblesShapes.Controls.Add(this.radioBtnBubbleShapeTriangle);
            this.panelBubblesShapes.Controls.Add(this.radioBtnBubbleShapeRectangleRounded);
            this.panelBubblesShapes.Controls.Add(this.radioBtnBubbleShapeRectangle);
            this.panelBubblesShapes.Controls.Add(this.radioBtnBubbleShapeEllipse);
            this.panelBubblesShapes.Controls.Add(this.radioBtnBubbleShapeCircle);
            this.panelBubblesShapes.Location = new System.Drawing.Point(12, 12);
            this.panelBubblesShapes.Name = "panelBubblesShapes";
            this.panelBubblesShapes.Size = new System.Drawing.Size(151, 228);
            this.panelBubblesShapes.TabIndex = 25;
            // 
            // radioBtnBubbleShapeHexagon
            // 
            this.radioBtnBubbleShapeHexagon.AutoSize = true;
            this.radioBtnBubbleShapeHexagon.BackColor = System.Drawing.SystemColors.Control;
            this.radioBtnBubbleShapeHexagon.Image = global::BubbleExpert.Properties.Resources.ShapeHexagon;
            this.radioBtnBubbleShapeHexagon.Location = new System.Drawing.Point(80, 122);
            this.radioBtnBubbleShapeHexagon.Name = "radioBtnBubbleShapeHexagon";
            this.radioBtnBubbleShapeHexagon.Size = new System.Drawing.Size(50, 36);
            this.radioBtnBubbleShapeHexagon.TabIndex = 5;
            this.radioBtnBubbleShapeHexagon.TabStop = true;
            this.radioBtnBubbleShapeHexagon.UseVisualStyleBackColor = false;
            this.radioBtnBubbleShapeHexagon.Click += new System.EventHandler(this.radioBubbleShape_Click);
            // 
            // radioBtnBubbleShapePentagon
            // 
            this.radioBtnBubbleShapePentagon.AutoSize = true;
            this.radioBtnBubbleShapePentagon.BackColor = System.Drawing.SystemColors.Control;
            this.radioBtnBubbleShapePentagon.Image = global::BubbleExpert.Properties.Resources.ShapePentagon;
            this.radioBtnBubbleShapePentagon.Location = new System.Drawing.Point(20, 122);
            this.radioBtnBubbleShapePentagon.Name = "radioBtnBubbleShapePentagon";
            this.radioBtnBubbleShapePentagon.Size = new System.Drawing.Size(50, 36);
            this.radioBtnBubbleShapePentagon.TabIndex = 4;
            this.radioBtnBubbleShapePentagon.TabStop = true;
            this.radioBtnBubbleShapePentagon.UseVisualStyleBackColor = false;
            this.radioBtnBubbleShapePentagon.Click += new System.EventHandler(this.radioBubbleShape_Click);
            // 
            // radioBtnBubbleShapeTriangle
            // 
            this.radioBtnBubbleShapeTriangle.AutoSize = true;
            this.radioBtnBubbleShapeTriangle.BackColor = System.Drawing.SystemColors.Control;
            this.radioBtnBubbleShapeTriangle.Image = global::BubbleExpert.Properties.Resources.ShapeTriangle;
            this.radioBtnBubbleShapeTriangle.Location = new System.Drawing.Point(20, 170);
            this.radioBtnBubbleShapeTriangle.Name = "radioBtnBubbleShapeTriangle";
            this.radioBtnBubbleShapeTriangle.Size = new System.Drawing.Size(50, 36);
            this.radioBtnBubbleShapeTriangle.TabIndex = 6;
            this.radioBtnBubbleShapeTriangle.TabStop = true;
            this.radioBtnBubbleShapeTriangle.UseVisualStyleBackColor = false;
            this.radioBtnBubbleShapeTriangle.Click += new System.EventHandler(this.radioBubbleShape_Click);
            // 
            // radioBtnBubbleShapeRectangleRounded
            // 
            this.radioBtnBubbleShapeRectangleRounded.AutoSize = true;
            this.radioBtnBubbleShapeRectangleRounded.BackColor = System.Drawing.SystemColors.Control;
            this.radioBtnBubbleShapeRectangleRounded.Image = global::BubbleExpert.Properties.Resources.ShapeRoundedRect;
            this.radioBtnBubbleShapeRectangleRounded.Location = new System.Drawing.Point(80, 72);
            this.radioBtnBubbleShapeRectangleRounded.Name = "radioBtnBubbleShapeRectangleRounded";
            this.radioBtnBubbleShapeRectangleRounded.Size = new System.Drawing.Size(50, 36);
            this.radioBtnBubbleShapeRectangleRounded.TabIndex = 3;
            this.radioBtnBubbleShapeRectangleRounded.TabStop = true;
            this.radioBtnBubbleShapeRectangleRounded.UseVisualStyleBackColor = false;
            this.radioBtnBubbleShapeRectangleRounded.Click += new System.EventHandler(this.radioBubbleShape_Click);
            // 
            // radioBtnBubbleShapeRectangle
            // 
            this.radioBtnBubbleShapeRectangle.AutoSize = true;
            this.radioBtnBubbleShapeRectangle.BackColor = System.Drawing.SystemColors.Control;
            this.radioBtnBubbleShapeRectangle.Image = global::BubbleExpert.Properties.Resources.ShapeRect;
            this.radioBtnBubbleShapeRectangle.Location = new System.Drawing.Point(20, 72);
            this.radioBtnBubbleShapeRectangle.Name = "radioBtnBubbleShapeRectangle";
            this.radioBtnBubbleShapeRectangle.Size = new System.Drawing.Size(50, 36);
            this.radioBtnBubbleShapeRectangle.TabIndex = 2;
            this.radioBtnBubbleShapeRectangle.TabStop = true;
            this.radioBtnBubbleShapeRectangle.UseVisualStyleBackColor = false;
            this.radioBtnBubbleShapeRectangle.Click += new System.EventHandler(this.radioBubbleShape_Click);
            // 
            // radioBtnBubbleShapeEllipse
            // 
            this.radioBtnBubbleShapeEllipse.AutoSize = true;
            this.radioBtnBubbleShapeEllipse.BackColor = System.Drawing.SystemColors.Control;
            this.radioBtnBubbleShapeEllipse.Image = global::BubbleExpert.Properties.Resources.ShapeEllipse;
            this.radioBtnBubbleShapeEllipse.Location = new System.Drawing.Point(80, 22);
            this.radioBtnBubbleShapeEllipse.Name = "radioBtnBubbleShapeEllipse";
            this.radioBtnBubbleShapeEllipse.Size = new System.Drawing.Size(50, 36);
            this.radioBtnBubbleShapeEllipse.TabIndex = 1;
            this.radioBtnBubbleShapeEllipse.TabStop = true;
            this.radioBtnBubbleShapeEllipse.UseVisualStyleBackColor = false;
            this.radioBtnBubbleShapeEllipse.Click += new System.EventHandler(this.radioBubbleShape_Click);
            // 
            // radioBtnBubbleShapeCircle
            // 
            this.radioBtnBubbleShapeCircle.AutoSize = true;
            this.radioBtnBubbleShapeCircle.BackColor = System.Drawing.SystemColors.Control;
            this.radioBtnBubbleShapeCircle.Checked = true;
            this.radioBtnBubbleShapeCircle.Image = global::BubbleExpert.Properties.Resources.ShapeCircle;
            this.radioBtnBubbleShapeCircle.Location = new System.Drawing.Point(20, 22);
            this.radioBtnBubbleShapeCircle.Name = "radioBtnBubbleShapeCircle";
            this.radioBtnBubbleShapeCircle.Size = new System.Drawing.Size(50, 36);
            this.radioBtnBubbleShapeCircle.TabIndex = 0;
            this.radioBtnBubbleShapeCircle.TabStop = true;
            this.radioBtnBubbleShapeCircle.UseVisualStyleBackColor = false;
            this.radioBtnBubbleShapeCircle.Click += new System.EventHandler(this.radioBubbleShape_Click);
            // 
            // labelBubbleNumberIncrement
            // 
            this.labelBubbleNumberIncrement.AutoSize = true;
            this.labelBubbleNumberIncrement.Location = new System.Drawing.Point(16, 38);
            this.labelBubbleNumberIncrement.Name = "labelBubbleNumberIncrement";
            this.labelBubbleNumberIncrement.Size = new System.Drawing.Size(56, 13);
            this.labelBubbleNumberIncrement.TabIndex = 45;
            this.labelBubbleNumberIncrement.Text = " increment";
            // 
            // textBoxBubbleNumberIncrement
            // 
            this.textBoxBubbleNumberIncrement.Location = new System.Drawing.Point(72, 34);
            this.textBoxBubbleNumberIncrement.Name = "textBoxBubbleNumberIncrement";
            this.textBoxBubbleNumberIncrement.Size = new System.Drawing.Size(31, 20);
            this.textBoxBubbleNumberIncrement.TabIndex = 8;
            this.textBoxBubbleNumberIncrement.KeyPress += new KeyPressEventHandler(this.textBoxBubbleNumberIncrement_KeyPress);
            // 
            // labelBubbleStartNumber
            // 
            this.labelBubbleStartNumber.AutoSize = true;
            this.labelBubbleStartNumber.Location = new System.Drawing.Point(7, 12);
            this.labelBubbleStartNumber.Name = "labelBubbleStartNumber";
            this.labelBubbleStartNumber.Size = new System.Drawing.Size(65, 13);
            this.labelBubbleStartNumber.TabIndex = 43;
            this.labelBubbleStartNumber.Text = "start number";
            // 
            // textBoxBubbleStartNumber
            // 
            this.textBoxBubbleStartNumber.Location = new System.Drawing.Point(72, 8);
            this.textBoxBubbleStartNumber.Name = "textBoxBubbleStartNumber";
            this.textBoxBubbleStartNumber.Size = new System.Drawing.Size(31, 20);
            this.textBoxBubbleStartNumber.TabIndex = 7;
            this.textBoxBubbleStartNumber.KeyPress += new KeyPressEventHandler(this.textBoxBubbleStartNumber_KeyPress);
            // 
            // panelNumbering
            // 
            this.panelNumbering.BorderStyle = BorderStyle.FixedSingle;
            this.panelNumbering.Controls.Add(this.textBoxBubbleStartNumber);
            this.panelNumbering.Controls.Add(this.labelBubbleStartNumber);
            this.panelNumbering.Controls.Add(this.textBoxBubbleNumberIncrement);
            this.panelNumbering.Controls.Add(this.labelBubbleNumberIncrement);
            this.panelNumbering.Location = new System.Drawing.Point(12, 249);
            this.panelNumbering.Name = "panelNumbering";
            this.panelNumbering.Size = new System.Drawing.Size(151, 109);
            this.panelNumbering.TabIndex = 23;
            // 
            // btnChange
            // 
            this.btnChange.Location = new System.Drawing.Point(112, 426);
            this.btnChange.Name = "btnChange";
            this.btnChange.Size = new System.Drawing.Size(75, 23);
            this.btnChange.TabIndex = 23;
            this.btnChange.Text = "OK";
            this.btnChange.UseVisualStyleBackColor = true;
            this.btnChange.Click += new System.EventHandler(this.btnChange_Click);
            // 
            // radioBtnBubbleChangeFuture
            // 
            this.radioBtnBubbleChangeFuture.AutoSize = true;
            this.radioBtnBubbleChangeFuture.Location = new System.Drawing.Point(130, 373);
            this.radioBtnBubbleChangeFuture.Name = "radioBtnBubbleChangeFuture";
            this.radioBtnBubbleChangeFuture.Size = new System.Drawing.Size(131, 17);
            this.radioBtnBubbleChangeFuture.TabIndex = 21;
            this.radioBtnBubbleChangeFuture.TabStop = true;
            this.radioBtnBubbleChangeFuture.Text = "change future bubbles";
            this.radioBtnBubbleChangeFuture.UseVisualStyleBackColor = true;
            // 
            // radioBtnBubbleChangeAll
            // 
            this.radioBtnBubbleChangeAll.AutoSize = true;
            this.radioBtnBubbleChangeAll.Location = new System.Drawing.Point(130, 396);
            this.radioBtnBubbleChangeAll.Name = "radioBtnBubbleChangeAll";
            this.radioBtnBubbleChangeAll.Size = new System.Drawing.Size(114, 17);
            this.radioBtnBubbleChangeAll.TabIndex = 22;
            this.radioBtnBubbleChangeAll.TabStop = true;
            this.radioBtnBubbleChangeAll.Text = "change all bubbles";
            this.radioBtnBubbleChangeAll.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(194, 426);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 24;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // labelStrokeLL
            // 
            this.labelStrokeLL.AutoSize = true;
            this.labelStrokeLL.Location = new System.Drawing.Point(90, 30);
            this.labelStrokeLL.Name = "labelStrokeLL";
            this.labelStrokeLL.Size = new System.Drawing.Size(14, 13);
            this.labelStrokeLL.TabIndex = 50;
            this.labelStrokeLL.Text = "#";
            // 
            // btnBubbleStrokeColorLL
            // 
            this.btnBubbleStrokeColorLL.Location = new System.Drawing.Point(13, 25);
            this.btnBubbleStrokeColorLL.Name = "btnBubbleStrokeColorLL";
            this.btnBubbleStrokeColorLL.Size = new System.Drawing.Size(48, 23);
            this.btnBubbleStrokeColorLL.TabIndex = 48;
            this.btnBubbleStrokeColorLL.Text = "stroke";
            this.btnBubbleStrokeColorLL.UseVisualStyleBackColor = true;
            this.btnBubbleStrokeColorLL.Click += new System.EventHandler(this.btnBubbleStrokeColorLL_Click);
            // 
            // textBoxBubbleStrokeColorLL
            // 
            this.textBoxBubbleStrokeColorLL.Location = new System.Drawing.Point(106, 26);
            this.textBoxBubbleStrokeColorLL.Name = "textBoxBubbleStrokeColorLL";
            this.textBoxBubbleStrokeColorLL.Size = new System.Drawing.Size(64, 20);
            this.textBoxBubbleStrokeColorLL.TabIndex = 18;
            this.textBoxBubbleStrokeColorLL.KeyPress += new KeyPressEventHandler(this.textBoxBubbleStrokeColorLL_KeyPress);
            this.textBoxBubbleStrokeColorLL.Leave += new System.EventHandler(this.textBoxBubbleStrokeColorLL_Leave);
            // 
            // labelBubbleStrokeWidthLL
            // 
            this.labelBubbleStrokeWidthLL.AutoSize = true;
            this.labelBubbleStrokeWidthLL.Location = new System.Drawing.Point(40, 56);
            this.labelBubbleStrokeWidthLL.Name = "labelBubbleStrokeWidthLL";
            this.labelBubbleStrokeWidthLL.Size = new System.Drawing.Size(64, 13);
            this.labelBubbleStrokeWidthLL.TabIndex = 64;
            this.labelBubbleStrokeWidthLL.Text = "stroke width";
            // 
            // textBoxBubbleStrokeWidthLL
            // 
            this.textBoxBubbleStrokeWidthLL.Location = new System.Drawing.Point(106, 53);
            this.textBoxBubbleStrokeWidthLL.Name = "textBoxBubbleStrokeWidthLL";
            this.textBoxBubbleStrokeWidthLL.Size = new System.Drawing.Size(44, 20);
            this.textBoxBubbleStrokeWidthLL.TabIndex = 9;
            this.textBoxBubbleStrokeWidthLL.KeyPress += new KeyPressEventHandler(this.textBoxBubbleStrokeWidthLL_KeyPress);
            // 
            // labelBubblePixelsSWLL
            // 
            this.labelBubblePixelsSWLL.AutoSize = true;
            this.labelBubblePixelsSWLL.Location = new System.Drawing.Point(153, 56);
            this.labelBubblePixelsSWLL.Name = "labelBubblePixelsSWLL";
            this.labelBubblePixelsSWLL.Size = new System.Drawing.Size(33, 13);
            this.labelBubblePixelsSWLL.TabIndex = 65;
            this.labelBubblePixelsSWLL.Text = "pixels";
            // 
            // labelLeaderLine
            // 
            this.labelLeaderLine.Anchor = AnchorStyles.None;
            this.labelLeaderLine.BorderStyle = BorderStyle.FixedSingle;
            this.labelLeaderLine.Location = new System.Drawing.Point(-3, -1);
            this.labelLeaderLine.Name = "labelLeaderLine";
            this.labelLeaderLine.Size = new System.Drawing.Size(198, 20);
            this.labelLeaderLine.TabIndex = 66;
            this.labelLeaderLine.Text = "Leader Line";
            this.labelLeaderLine.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panelLeaderLine
            // 
            this.panelLeaderLine.BorderStyle = BorderStyle.FixedSingle;
            this.panelLeaderLine.Controls.Add(this.labelLeaderLine);
            this.panelLeaderLine.Controls.Add(this.labelBubblePixelsSWLL);
            this.panelLeaderLine.Controls.Add(this.textBoxBubbleStrokeWidthLL);
            this.panelLeaderLine.Controls.Add(this.labelBubbleStrokeWidthLL);
            this.panelLeaderLine.Controls.Add(this.textBoxBubbleStrokeColorLL);
            this.panelLeaderLine.Controls.Add(this.btnBubbleStrokeColorLL);
            this.panelLeaderLine.Controls.Add(this.labelStrokeLL);
            this.panelLeaderLine.Controls.Add(this.pictureBoxStrokeColorLL);
            this.panelLeaderLine.Location = new System.Drawing.Point(174, 249);
            this.panelLeaderLine.Name = "panelLeaderLine";
            this.panelLeaderLine.Size = new System.Drawing.Size(196, 109);
            this.panelLeaderLine.TabIndex = 50;
            this.panelLeaderLine.Tag = "";
            // 
            // pictureBoxStrokeColorLL
            // 
            this.pictureBoxStrokeColorLL.BackColor = System.Drawing.Color.Black;
            this.pictureBoxStrokeColorLL.BorderStyle = BorderStyle.Fixed3D;
            this.pictureBoxStrokeColorLL.Location = new System.Drawing.Point(65, 26);
            this.pictureBoxStrokeColorLL.Name = "pictureBoxStrokeColorLL";
            this.pictureBoxStrokeColorLL.Size = new System.Drawing.Size(21, 22);
            this.pictureBoxStrokeColorLL.TabIndex = 49;
            this.pictureBoxStrokeColorLL.TabStop = false;
            // 
            // labelBubblePixelsAHWLL
            // 
            this.labelBubblePixelsAHWLL.AutoSize = true;
            this.labelBubblePixelsAHWLL.Location = new System.Drawing.Point(328, 333);
            this.labelBubblePixelsAHWLL.Name = "labelBubblePixelsAHWLL";
            this.labelBubblePixelsAHWLL.Size = new System.Drawing.Size(33, 13);
            this.labelBubblePixelsAHWLL.TabIndex = 68;
            this.labelBubblePixelsAHWLL.Text = "pixels";
            // 
            // textBoxBubbleArrowHeadWidthLL
            // 
            this.textBoxBubbleArrowHeadWidthLL.Location = new System.Drawing.Point(281, 330);
            this.textBoxBubbleArrowHeadWidthLL.Name = "textBoxBubbleArrowHeadWidthLL";
            this.textBoxBubbleArrowHeadWidthLL.Size = new System.Drawing.Size(44, 20);
            this.textBoxBubbleArrowHeadWidthLL.TabIndex = 20;
            // 
            // labelBubbleArrowHeadWidthLL
            // 
            this.labelBubbleArrowHeadWidthLL.AutoSize = true;
            this.labelBubbleArrowHeadWidthLL.Location = new System.Drawing.Point(192, 333);
            this.labelBubbleArrowHeadWidthLL.Name = "labelBubbleArrowHeadWidthLL";
            this.labelBubbleArrowHeadWidthLL.Size = new System.Drawing.Size(88, 13);
            this.labelBubbleArrowHeadWidthLL.TabIndex = 67;
            this.labelBubbleArrowHeadWidthLL.Text = "arrow head width";
            // 
            // BubbleFormatForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(383, 457);
            this.Controls.Add(this.labelBubblePixelsAHWLL);
            this.Controls.Add(this.textBoxBubbleArrowHeadWidthLL);
            this.Controls.Add(this.labelBubbleArrowHeadWidthLL);
            this.Controls.Add(this.panelLeaderLine);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.radioBtnBubbleChangeAll);
            this.Controls.Add(this.radioBtnBubbleChangeFuture);
            this.Controls.Add(this.btnChange);
            this.Controls.Add(this.panelBubblesShapes);
            this.Controls.Add(this.panelNumbering);
            this.Controls.Add(this.panelBubbles);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "BubbleFormatForm";
            this.Text = "Format Bubbles";
            ((System.ComponentModel.ISupportInitialize)(this.sliderBubbleFillTransparency)).EndInit();
            this.panelBubbles.ResumeLayout(false);
            this.panelBubbles.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFontColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxStrokeColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFillColor)).EndInit();
            this.panelBubblesShapes.ResumeLayout(false);
            this.panelBubblesShapes.PerformLayout();
            this.panelNumbering.ResumeLayout(false);
            this.panelNumbering.PerformLayout();
            this.panelLeaderLine.ResumeLayout(false);
            this.panelLeaderLine.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxStrokeColorLL)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }

}
