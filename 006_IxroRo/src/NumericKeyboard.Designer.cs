using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxroRo
{
    public class NumericKeyboard : KeyboardBase
    {
        private NumericButtons showButtons;
        private IContainer components = null;
        private KeyButton KeyButton0;
        private KeyButton KeyButton1;
        private KeyButton KeyButton2;
        private KeyButton KeyButton3;
        private KeyButton KeyButton4;
        private KeyButton KeyButton5;
        private KeyButton KeyButton6;
        private KeyButton KeyButton7;
        private KeyButton KeyButton8;
        private KeyButton KeyButton9;
        private KeyButton KeyButtonDecimalSeparator;
        private KeyButton KeyButtonBackSpace;
        private KeyButtonIncrement IncrementButtonDown;
        private KeyButtonIncrement IncrementButtonUp;
        private KeyButton KeyButtonOK;
        private KeyButton KeyButtonNegate;
        private TableLayoutPanelSimple tableLayoutPanelSimple1;

        public NumericKeyboard()
            : base()
        {
            InitializeComponent();

            this.SetStyle(
                        ControlStyles.UserPaint
                        | ControlStyles.AllPaintingInWmPaint
                        | ControlStyles.OptimizedDoubleBuffer
                        | ControlStyles.ResizeRedraw
                        | ControlStyles.SupportsTransparentBackColor
                        , true);

            this.KeyButtonDecimalSeparator.Text = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        }

        public NumericButtons ShowButtons
        {
            get { return this.showButtons; }
            set
            {
                this.showButtons = value;
                this.IncrementButtonUp.Visible = ((value & NumericButtons.Increment) > 0);
                this.IncrementButtonDown.Visible = ((value & NumericButtons.Increment) > 0);
                this.KeyButtonDecimalSeparator.Visible = ((value & NumericButtons.DecimalSeparator) > 0);
                this.KeyButtonNegate.Visible = ((value & NumericButtons.Negate) > 0);
                this.BackColor = GalretiaColors.BackColorFrame;
            }
        }

        public override Control DestinationControl
        {
            get
            {
                return base.DestinationControl;
            }
            set
            {
                base.DestinationControl = value;
            }
        }

        /// <summary>
        /// Limpiar los recursos que se estén usando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben eliminar; false en caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de componentes

        /// <summary>
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido del método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NumericKeyboard));
            this.KeyButtonNegate = new KeyButton();
            this.KeyButtonOK = new KeyButton();
            this.KeyButtonBackSpace = new KeyButton();
            this.KeyButtonDecimalSeparator = new KeyButton();
            this.KeyButton0 = new KeyButton();
            this.KeyButton3 = new KeyButton();
            this.KeyButton2 = new KeyButton();
            this.KeyButton1 = new KeyButton();
            this.KeyButton6 = new KeyButton();
            this.KeyButton5 = new KeyButton();
            this.KeyButton4 = new KeyButton();
            this.KeyButton9 = new KeyButton();
            this.KeyButton8 = new KeyButton();
            this.KeyButton7 = new KeyButton();
            this.IncrementButtonUp = new KeyButtonIncrement();
            this.IncrementButtonDown = new KeyButtonIncrement();
            this.tableLayoutPanelSimple1 = new TableLayoutPanelSimple();
            this.tableLayoutPanelSimple1.SuspendLayout();
            this.SuspendLayout();
            // 
            // KeyButtonNegate
            // 
            this.KeyButtonNegate.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("KeyButtonNegate.BackgroundImage")));
            this.KeyButtonNegate.BackgroundImageDown = ((System.Drawing.Image)(resources.GetObject("KeyButtonNegate.BackgroundImageDown")));
            this.KeyButtonNegate.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.KeyButtonNegate.FlatAppearance.BorderSize = 0;
            this.KeyButtonNegate.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.KeyButtonNegate.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.KeyButtonNegate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.KeyButtonNegate.Font = new System.Drawing.Font("Verdana", 9.5F, System.Drawing.FontStyle.Bold);
            this.KeyButtonNegate.Function = KeyButtonFunction.Negate;
            this.KeyButtonNegate.Location = new System.Drawing.Point(1, 223);
            this.KeyButtonNegate.Margin = new System.Windows.Forms.Padding(1);
            this.KeyButtonNegate.Name = "KeyButtonNegate";
            this.KeyButtonNegate.Size = new System.Drawing.Size(72, 72);
            this.KeyButtonNegate.TabIndex = 11;
            this.KeyButtonNegate.Text = "+/-";
            this.KeyButtonNegate.UseVisualStyleBackColor = false;
            // 
            // KeyButtonOK
            // 
            this.KeyButtonOK.AutoSize = true;
            this.KeyButtonOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("KeyButtonOK.BackgroundImage")));
            this.KeyButtonOK.BackgroundImageDown = ((System.Drawing.Image)(resources.GetObject("KeyButtonOK.BackgroundImageDown")));
            this.KeyButtonOK.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.KeyButtonOK.FlatAppearance.BorderSize = 0;
            this.KeyButtonOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.KeyButtonOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.KeyButtonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.KeyButtonOK.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KeyButtonOK.Function = KeyButtonFunction.Ok;
            this.KeyButtonOK.Location = new System.Drawing.Point(230, 224);
            this.KeyButtonOK.Margin = new System.Windows.Forms.Padding(2, 2, 0, 0);
            this.KeyButtonOK.Name = "KeyButtonOK";
            this.KeyButtonOK.Size = new System.Drawing.Size(72, 72);
            this.KeyButtonOK.TabIndex = 18;
            this.KeyButtonOK.UseVisualStyleBackColor = false;
            // 
            // KeyButtonBackSpace
            // 
            this.KeyButtonBackSpace.AutoSize = true;
            this.KeyButtonBackSpace.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("KeyButtonBackSpace.BackgroundImage")));
            this.KeyButtonBackSpace.BackgroundImageDown = ((System.Drawing.Image)(resources.GetObject("KeyButtonBackSpace.BackgroundImageDown")));
            this.KeyButtonBackSpace.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.KeyButtonBackSpace.FlatAppearance.BorderSize = 0;
            this.KeyButtonBackSpace.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.KeyButtonBackSpace.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.KeyButtonBackSpace.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.KeyButtonBackSpace.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KeyButtonBackSpace.Function = KeyButtonFunction.BackSpace;
            this.KeyButtonBackSpace.Location = new System.Drawing.Point(229, 1);
            this.KeyButtonBackSpace.Margin = new System.Windows.Forms.Padding(1);
            this.KeyButtonBackSpace.Name = "KeyButtonBackSpace";
            this.KeyButtonBackSpace.Size = new System.Drawing.Size(72, 72);
            this.KeyButtonBackSpace.TabIndex = 12;
            this.KeyButtonBackSpace.UseVisualStyleBackColor = false;
            // 
            // KeyButtonDecimalSeparator
            // 
            this.KeyButtonDecimalSeparator.AutoSize = true;
            this.KeyButtonDecimalSeparator.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("KeyButtonDecimalSeparator.BackgroundImage")));
            this.KeyButtonDecimalSeparator.BackgroundImageDown = ((System.Drawing.Image)(resources.GetObject("KeyButtonDecimalSeparator.BackgroundImageDown")));
            this.KeyButtonDecimalSeparator.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.KeyButtonDecimalSeparator.FlatAppearance.BorderSize = 0;
            this.KeyButtonDecimalSeparator.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.KeyButtonDecimalSeparator.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.KeyButtonDecimalSeparator.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.KeyButtonDecimalSeparator.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KeyButtonDecimalSeparator.Function = KeyButtonFunction.Alpha;
            this.KeyButtonDecimalSeparator.Location = new System.Drawing.Point(153, 223);
            this.KeyButtonDecimalSeparator.Margin = new System.Windows.Forms.Padding(1);
            this.KeyButtonDecimalSeparator.Name = "KeyButtonDecimalSeparator";
            this.KeyButtonDecimalSeparator.Size = new System.Drawing.Size(72, 72);
            this.KeyButtonDecimalSeparator.TabIndex = 10;
            this.KeyButtonDecimalSeparator.Text = ",";
            this.KeyButtonDecimalSeparator.UseVisualStyleBackColor = false;
            // 
            // KeyButton0
            // 
            this.KeyButton0.AutoSize = true;
            this.KeyButton0.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("KeyButton0.BackgroundImage")));
            this.KeyButton0.BackgroundImageDown = ((System.Drawing.Image)(resources.GetObject("KeyButton0.BackgroundImageDown")));
            this.KeyButton0.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.KeyButton0.FlatAppearance.BorderSize = 0;
            this.KeyButton0.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.KeyButton0.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.KeyButton0.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.KeyButton0.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KeyButton0.Function = KeyButtonFunction.Alpha;
            this.KeyButton0.Location = new System.Drawing.Point(77, 223);
            this.KeyButton0.Margin = new System.Windows.Forms.Padding(1);
            this.KeyButton0.Name = "KeyButton0";
            this.KeyButton0.Size = new System.Drawing.Size(72, 72);
            this.KeyButton0.TabIndex = 0;
            this.KeyButton0.Text = "0";
            this.KeyButton0.UseVisualStyleBackColor = false;
            // 
            // KeyButton3
            // 
            this.KeyButton3.AutoSize = true;
            this.KeyButton3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("KeyButton3.BackgroundImage")));
            this.KeyButton3.BackgroundImageDown = ((System.Drawing.Image)(resources.GetObject("KeyButton3.BackgroundImageDown")));
            this.KeyButton3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.KeyButton3.FlatAppearance.BorderSize = 0;
            this.KeyButton3.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.KeyButton3.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.KeyButton3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.KeyButton3.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KeyButton3.Function = KeyButtonFunction.Alpha;
            this.KeyButton3.Location = new System.Drawing.Point(153, 149);
            this.KeyButton3.Margin = new System.Windows.Forms.Padding(1);
            this.KeyButton3.Name = "KeyButton3";
            this.KeyButton3.Size = new System.Drawing.Size(72, 72);
            this.KeyButton3.TabIndex = 3;
            this.KeyButton3.Text = "3";
            this.KeyButton3.UseVisualStyleBackColor = false;
            // 
            // KeyButton2
            // 
            this.KeyButton2.AutoSize = true;
            this.KeyButton2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("KeyButton2.BackgroundImage")));
            this.KeyButton2.BackgroundImageDown = ((System.Drawing.Image)(resources.GetObject("KeyButton2.BackgroundImageDown")));
            this.KeyButton2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.KeyButton2.FlatAppearance.BorderSize = 0;
            this.KeyButton2.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.KeyButton2.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.KeyButton2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.KeyButton2.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KeyButton2.Function = KeyButtonFunction.Alpha;
            this.KeyButton2.Location = new System.Drawing.Point(77, 149);
            this.KeyButton2.Margin = new System.Windows.Forms.Padding(1);
            this.KeyButton2.Name = "KeyButton2";
            this.KeyButton2.Size = new System.Drawing.Size(72, 72);
            this.KeyButton2.TabIndex = 2;
            this.KeyButton2.Text = "2";
            this.KeyButton2.UseVisualStyleBackColor = false;
            // 
            // KeyButton1
            // 
            this.KeyButton1.AutoSize = true;
            this.KeyButton1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("KeyButton1.BackgroundImage")));
            this.KeyButton1.BackgroundImageDown = ((System.Drawing.Image)(resources.GetObject("KeyButton1.BackgroundImageDown")));
            this.KeyButton1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.KeyButton1.FlatAppearance.BorderSize = 0;
            this.KeyButton1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.KeyButton1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.KeyButton1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.KeyButton1.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KeyButton1.Function = KeyButtonFunction.Alpha;
            this.KeyButton1.Location = new System.Drawing.Point(1, 149);
            this.KeyButton1.Margin = new System.Windows.Forms.Padding(1);
            this.KeyButton1.Name = "KeyButton1";
            this.KeyButton1.Size = new System.Drawing.Size(72, 72);
            this.KeyButton1.TabIndex = 1;
            this.KeyButton1.Text = "1";
            this.KeyButton1.UseVisualStyleBackColor = false;
            // 
            // KeyButton6
            // 
            this.KeyButton6.AutoSize = true;
            this.KeyButton6.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("KeyButton6.BackgroundImage")));
            this.KeyButton6.BackgroundImageDown = ((System.Drawing.Image)(resources.GetObject("KeyButton6.BackgroundImageDown")));
            this.KeyButton6.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.KeyButton6.FlatAppearance.BorderSize = 0;
            this.KeyButton6.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.KeyButton6.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.KeyButton6.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.KeyButton6.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KeyButton6.Function = KeyButtonFunction.Alpha;
            this.KeyButton6.Location = new System.Drawing.Point(153, 75);
            this.KeyButton6.Margin = new System.Windows.Forms.Padding(1);
            this.KeyButton6.Name = "KeyButton6";
            this.KeyButton6.Size = new System.Drawing.Size(72, 72);
            this.KeyButton6.TabIndex = 6;
            this.KeyButton6.Text = "6";
            this.KeyButton6.UseVisualStyleBackColor = false;
            // 
            // KeyButton5
            // 
            this.KeyButton5.AutoSize = true;
            this.KeyButton5.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("KeyButton5.BackgroundImage")));
            this.KeyButton5.BackgroundImageDown = ((System.Drawing.Image)(resources.GetObject("KeyButton5.BackgroundImageDown")));
            this.KeyButton5.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.KeyButton5.FlatAppearance.BorderSize = 0;
            this.KeyButton5.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.KeyButton5.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.KeyButton5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.KeyButton5.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KeyButton5.Function = KeyButtonFunction.Alpha;
            this.KeyButton5.Location = new System.Drawing.Point(77, 75);
            this.KeyButton5.Margin = new System.Windows.Forms.Padding(1);
            this.KeyButton5.Name = "KeyButton5";
            this.KeyButton5.Size = new System.Drawing.Size(72, 72);
            this.KeyButton5.TabIndex = 5;
            this.KeyButton5.Text = "5";
            this.KeyButton5.UseVisualStyleBackColor = false;
            // 
            // KeyButton4
            // 
            this.KeyButton4.AutoSize = true;
            this.KeyButton4.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("KeyButton4.BackgroundImage")));
            this.KeyButton4.BackgroundImageDown = ((System.Drawing.Image)(resources.GetObject("KeyButton4.BackgroundImageDown")));
            this.KeyButton4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.KeyButton4.FlatAppearance.BorderSize = 0;
            this.KeyButton4.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.KeyButton4.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.KeyButton4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.KeyButton4.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KeyButton4.Function = KeyButtonFunction.Alpha;
            this.KeyButton4.Location = new System.Drawing.Point(1, 75);
            this.KeyButton4.Margin = new System.Windows.Forms.Padding(1);
            this.KeyButton4.Name = "KeyButton4";
            this.KeyButton4.Size = new System.Drawing.Size(72, 72);
            this.KeyButton4.TabIndex = 4;
            this.KeyButton4.Text = "4";
            this.KeyButton4.UseVisualStyleBackColor = false;
            // 
            // KeyButton9
            // 
            this.KeyButton9.AutoSize = true;
            this.KeyButton9.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("KeyButton9.BackgroundImage")));
            this.KeyButton9.BackgroundImageDown = ((System.Drawing.Image)(resources.GetObject("KeyButton9.BackgroundImageDown")));
            this.KeyButton9.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.KeyButton9.FlatAppearance.BorderSize = 0;
            this.KeyButton9.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.KeyButton9.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.KeyButton9.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.KeyButton9.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KeyButton9.Function = KeyButtonFunction.Alpha;
            this.KeyButton9.Location = new System.Drawing.Point(153, 1);
            this.KeyButton9.Margin = new System.Windows.Forms.Padding(1);
            this.KeyButton9.Name = "KeyButton9";
            this.KeyButton9.Size = new System.Drawing.Size(72, 72);
            this.KeyButton9.TabIndex = 9;
            this.KeyButton9.Text = "9";
            this.KeyButton9.UseVisualStyleBackColor = false;
            // 
            // KeyButton8
            // 
            this.KeyButton8.AutoSize = true;
            this.KeyButton8.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("KeyButton8.BackgroundImage")));
            this.KeyButton8.BackgroundImageDown = ((System.Drawing.Image)(resources.GetObject("KeyButton8.BackgroundImageDown")));
            this.KeyButton8.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.KeyButton8.FlatAppearance.BorderSize = 0;
            this.KeyButton8.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.KeyButton8.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.KeyButton8.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.KeyButton8.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KeyButton8.Function = KeyButtonFunction.Alpha;
            this.KeyButton8.Location = new System.Drawing.Point(77, 1);
            this.KeyButton8.Margin = new System.Windows.Forms.Padding(1);
            this.KeyButton8.Name = "KeyButton8";
            this.KeyButton8.Size = new System.Drawing.Size(72, 72);
            this.KeyButton8.TabIndex = 8;
            this.KeyButton8.Text = "8";
            this.KeyButton8.UseVisualStyleBackColor = false;
            // 
            // KeyButton7
            // 
            this.KeyButton7.AutoSize = true;
            this.KeyButton7.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("KeyButton7.BackgroundImage")));
            this.KeyButton7.BackgroundImageDown = ((System.Drawing.Image)(resources.GetObject("KeyButton7.BackgroundImageDown")));
            this.KeyButton7.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.KeyButton7.FlatAppearance.BorderSize = 0;
            this.KeyButton7.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.KeyButton7.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.KeyButton7.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.KeyButton7.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KeyButton7.Function = KeyButtonFunction.Alpha;
            this.KeyButton7.Location = new System.Drawing.Point(1, 1);
            this.KeyButton7.Margin = new System.Windows.Forms.Padding(1);
            this.KeyButton7.Name = "KeyButton7";
            this.KeyButton7.Size = new System.Drawing.Size(72, 72);
            this.KeyButton7.TabIndex = 7;
            this.KeyButton7.Text = "7";
            this.KeyButton7.UseVisualStyleBackColor = false;
            // 
            // IncrementButtonUp
            // 
            this.IncrementButtonUp.AutoSize = true;
            this.IncrementButtonUp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("IncrementButtonUp.BackgroundImage")));
            this.IncrementButtonUp.BackgroundImageDown = ((System.Drawing.Image)(resources.GetObject("IncrementButtonUp.BackgroundImageDown")));
            this.IncrementButtonUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.IncrementButtonUp.FlatAppearance.BorderSize = 0;
            this.IncrementButtonUp.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.IncrementButtonUp.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.IncrementButtonUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.IncrementButtonUp.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.IncrementButtonUp.Function = KeyButtonFunction.IncrementUp;
            this.IncrementButtonUp.Increment = 0D;
            this.IncrementButtonUp.LeftRight = false;
            this.IncrementButtonUp.Location = new System.Drawing.Point(229, 75);
            this.IncrementButtonUp.Margin = new System.Windows.Forms.Padding(1);
            this.IncrementButtonUp.Name = "IncrementButtonUp";
            this.IncrementButtonUp.Size = new System.Drawing.Size(72, 72);
            this.IncrementButtonUp.TabIndex = 15;
            this.IncrementButtonUp.UseVisualStyleBackColor = false;
            // 
            // IncrementButtonDown
            // 
            this.IncrementButtonDown.AutoSize = true;
            this.IncrementButtonDown.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("IncrementButtonDown.BackgroundImage")));
            this.IncrementButtonDown.BackgroundImageDown = ((System.Drawing.Image)(resources.GetObject("IncrementButtonDown.BackgroundImageDown")));
            this.IncrementButtonDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.IncrementButtonDown.FlatAppearance.BorderSize = 0;
            this.IncrementButtonDown.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.IncrementButtonDown.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.IncrementButtonDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.IncrementButtonDown.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.IncrementButtonDown.Function = KeyButtonFunction.IncrementDown;
            this.IncrementButtonDown.Increment = 0D;
            this.IncrementButtonDown.LeftRight = false;
            this.IncrementButtonDown.Location = new System.Drawing.Point(229, 149);
            this.IncrementButtonDown.Margin = new System.Windows.Forms.Padding(1);
            this.IncrementButtonDown.Name = "IncrementButtonDown";
            this.IncrementButtonDown.Size = new System.Drawing.Size(72, 72);
            this.IncrementButtonDown.TabIndex = 13;
            this.IncrementButtonDown.UseVisualStyleBackColor = false;
            // 
            // tableLayoutPanelSimple1
            // 
            this.tableLayoutPanelSimple1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelSimple1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelSimple1.ColumnCount = 4;
            this.tableLayoutPanelSimple1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanelSimple1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanelSimple1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanelSimple1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanelSimple1.Controls.Add(this.KeyButton7, 0, 0);
            this.tableLayoutPanelSimple1.Controls.Add(this.KeyButtonBackSpace, 3, 0);
            this.tableLayoutPanelSimple1.Controls.Add(this.KeyButtonOK, 3, 3);
            this.tableLayoutPanelSimple1.Controls.Add(this.KeyButtonDecimalSeparator, 2, 3);
            this.tableLayoutPanelSimple1.Controls.Add(this.KeyButtonNegate, 0, 3);
            this.tableLayoutPanelSimple1.Controls.Add(this.KeyButton8, 1, 0);
            this.tableLayoutPanelSimple1.Controls.Add(this.KeyButton9, 2, 0);
            this.tableLayoutPanelSimple1.Controls.Add(this.KeyButton5, 1, 1);
            this.tableLayoutPanelSimple1.Controls.Add(this.KeyButton6, 2, 1);
            this.tableLayoutPanelSimple1.Controls.Add(this.KeyButton3, 2, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.KeyButton2, 1, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.KeyButton1, 0, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.IncrementButtonDown, 3, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.IncrementButtonUp, 3, 1);
            this.tableLayoutPanelSimple1.Controls.Add(this.KeyButton0, 1, 3);
            this.tableLayoutPanelSimple1.Controls.Add(this.KeyButton4, 0, 1);
            this.tableLayoutPanelSimple1.Location = new System.Drawing.Point(12, 12);
            this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
            this.tableLayoutPanelSimple1.RowCount = 4;
            this.tableLayoutPanelSimple1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelSimple1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelSimple1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelSimple1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelSimple1.Size = new System.Drawing.Size(305, 305);
            this.tableLayoutPanelSimple1.TabIndex = 20;
            // 
            // NumericKeyboard
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Lime;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(323, 323);
            this.Controls.Add(this.tableLayoutPanelSimple1);
            this.MinimumSize = new System.Drawing.Size(213, 215);
            this.Name = "NumericKeyboard";
            this.TransparencyKey = System.Drawing.Color.Lime;
            this.tableLayoutPanelSimple1.ResumeLayout(false);
            this.tableLayoutPanelSimple1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
