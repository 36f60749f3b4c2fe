/*
 * Provides a dialog for assigning key combinations to numbered remote actions. On load it switches
 * StdRemocon.kMode to KeyToWindow, publishes itself in Form3Instance, copies each slot's four key
 * values from StdRemocon into iKey and shows them in the read-only TxChNN boxes. The Enter handler
 * remembers which box has focus, and keyDsp, called from outside through Form3Instance, writes an
 * incoming key into that box's slot. Saving pushes every slot back through StdRemocon.setKeyCode,
 * while the clear button re-reads the stored values and drops unsaved edits.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AquosRemocon.Properties;

# pragma warning disable 0411
# pragma warning disable 0168

namespace AquosRemocon
{
	/// <summary>
	/// Form3 の概要の説明です。
	/// </summary>
	public class Form3 : System.Windows.Forms.Form
	{
		/// <summary>
		/// One row per slot holding shift, alt, control and key code in that order; rows stay null
		/// until Form3_Load allocates them.
		/// </summary>
		private int[][] iKey = new int[General.constKeyNum][];

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox TxCh01;
		private System.Windows.Forms.TextBox TxCh02;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox TxCh03;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox TxCh04;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox TxCh05;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox TxCh06;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox TxCh07;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox TxCh08;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox TxCh09;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox TxCh10;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TextBox TxCh11;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox TxCh12;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.TextBox TxCh16;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.TextBox TxCh15;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.TextBox TxCh14;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.TextBox TxCh13;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Button BtnClose;
		private System.Windows.Forms.TextBox TxCh17;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.Button BtnClear;
		private System.Windows.Forms.Button BtnSave;		

		public static Form3 Form3Instance;
		/// <summary>
		/// Text box that currently has focus, or null when focus is elsewhere; keyDsp ignores input
		/// while this is null.
		/// </summary>
		private TextBox txNowText;

		#region Windows フォーム デザイナで生成されたコード

		public Form3()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region コードは、Windows フォーム デザイナによって管理
		/// <summary> 
		///               デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form3));
			this.label1 = new System.Windows.Forms.Label();
			this.TxCh01 = new System.Windows.Forms.TextBox();
			this.TxCh02 = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.TxCh03 = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.TxCh04 = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.TxCh05 = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.TxCh06 = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.TxCh07 = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.TxCh08 = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.TxCh09 = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.TxCh10 = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.TxCh11 = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.TxCh12 = new System.Windows.Forms.TextBox();
			this.label12 = new System.Windows.Forms.Label();
			this.TxCh16 = new System.Windows.Forms.TextBox();
			this.label13 = new System.Windows.Forms.Label();
			this.TxCh15 = new System.Windows.Forms.TextBox();
			this.label14 = new System.Windows.Forms.Label();
			this.TxCh14 = new System.Windows.Forms.TextBox();
			this.label15 = new System.Windows.Forms.Label();
			this.TxCh13 = new System.Windows.Forms.TextBox();
			this.label16 = new System.Windows.Forms.Label();
			this.label17 = new System.Windows.Forms.Label();
			this.BtnClose = new System.Windows.Forms.Button();
			this.TxCh17 = new System.Windows.Forms.TextBox();
			this.label20 = new System.Windows.Forms.Label();
			this.BtnClear = new System.Windows.Forms.Button();
			this.BtnSave = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(23, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(57, 12);
			this.label1.TabIndex = 0;
			this.label1.Text = "チャンネル1";
			this.label1.Enter += new System.EventHandler(this.GotForcus);
			// 
			// TxCh01
			// 
			this.TxCh01.BackColor = System.Drawing.Color.LightBlue;
			this.TxCh01.Location = new System.Drawing.Point(88, 6);
			this.TxCh01.Name = "TxCh01";
			this.TxCh01.ReadOnly = true;
			this.TxCh01.Size = new System.Drawing.Size(278, 19);
			this.TxCh01.TabIndex = 1;
			this.TxCh01.Enter += new System.EventHandler(this.GotForcus);
			// 
			// TxCh02
			// 
			this.TxCh02.BackColor = System.Drawing.Color.LightBlue;
			this.TxCh02.Location = new System.Drawing.Point(88, 28);
			this.TxCh02.Name = "TxCh02";
			this.TxCh02.ReadOnly = true;
			this.TxCh02.Size = new System.Drawing.Size(278, 19);
			this.TxCh02.TabIndex = 3;
			this.TxCh02.Enter += new System.EventHandler(this.GotForcus);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(23, 31);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(57, 12);
			this.label2.TabIndex = 2;
			this.label2.Text = "チャンネル2";
			this.label2.Enter += new System.EventHandler(this.GotForcus);
			// 
			// TxCh03
			// 
			this.TxCh03.BackColor = System.Drawing.Color.LightBlue;
			this.TxCh03.Location = new System.Drawing.Point(88, 50);
			this.TxCh03.Name = "TxCh03";
			this.TxCh03.ReadOnly = true;
			this.TxCh03.Size = new System.Drawing.Size(278, 19);
			this.TxCh03.TabIndex = 5;
			this.TxCh03.Enter += new System.EventHandler(this.GotForcus);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(23, 53);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(57, 12);
			this.label3.TabIndex = 4;
			this.label3.Text = "チャンネル3";
			this.label3.Enter += new System.EventHandler(this.GotForcus);
			// 
			// TxCh04
			// 
			this.TxCh04.BackColor = System.Drawing.Color.LightBlue;
			this.TxCh04.Location = new System.Drawing.Point(88, 72);
			this.TxCh04.Name = "TxCh04";
			this.TxCh04.ReadOnly = true;
			this.TxCh04.Size = new System.Drawing.Size(278, 19);
			this.TxCh04.TabIndex = 7;
			this.TxCh04.Enter += new System.EventHandler(this.GotForcus);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(23, 75);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(57, 12);
			this.label4.TabIndex = 6;
			this.label4.Text = "チャンネル4";
			this.label4.Enter += new System.EventHandler(this.GotForcus);
			// 
			// TxCh05
			// 
			this.TxCh05.BackColor = System.Drawing.Color.LightBlue;
			this.TxCh05.Location = new System.Drawing.Point(88, 94);
			this.TxCh05.Name = "TxCh05";
			this.TxCh05.ReadOnly = true;
			this.TxCh05.Size = new System.Drawing.Size(278, 19);
			this.TxCh05.TabIndex = 9;
			this.TxCh05.Enter += new System.EventHandler(this.GotForcus);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(23, 97);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(57, 12);
			this.label5.TabIndex = 8;
			this.label5.Text = "チャンネル5";
			this.label5.Enter += new System.EventHandler(this.GotForcus);
			// 
			// TxCh06
			// 
			this.TxCh06.BackColor = System.Drawing.Color.LightBlue;
			this.TxCh06.Location = new System.Drawing.Point(88, 116);
			this.TxCh06.Name = "TxCh06";
			this.TxCh06.ReadOnly = true;
			this.TxCh06.Size = new System.Drawing.Size(278, 19);
			this.TxCh06.TabIndex = 11;
			this.TxCh06.Enter += new System.EventHandler(this.GotForcus);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(23, 119);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(57, 12);
			this.label6.TabIndex = 10;
			this.label6.Text = "チャンネル6";
			this.label6.Enter += new System.EventHandler(this.GotForcus);
			// 
			// TxCh07
			// 
			this.TxCh07.BackColor = System.Drawing.Color.LightBlue;
			this.TxCh07.Location = new System.Drawing.Point(88, 138);
			this.TxCh07.Name = "TxCh07";
			this.TxCh07.ReadOnly = true;
			this.TxCh07.Size = new System.Drawing.Size(278, 19);
			this.TxCh07.TabIndex = 13;
			this.TxCh07.Enter += new System.EventHandler(this.GotForcus);
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(23, 141);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(57, 12);
			this.label7.TabIndex = 12;
			this.label7.Text = "チャンネル7";
			this.label7.Enter += new System.EventHandler(this.GotForcus);
			// 
			// TxCh08
			// 
			this.TxCh08.BackColor = System.Drawing.Color.LightBlue;
			this.TxCh08.Location = new System.Drawing.Point(88, 160);
			this.TxCh08.Name = "TxCh08";
			this.TxCh08.ReadOnly = true;
			this.TxCh08.Size = new System.Drawing.Size(278, 19);
			this.TxCh08.TabIndex = 15;
			this.TxCh08.Enter += new System.EventHandler(this.GotForcus);
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(23, 163);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(57, 12);
			this.label8.TabIndex = 14;
			this.label8.Text = "チャンネル8";
			this.label8.Enter += new System.EventHandler(this.GotForcus);
			// 
			// TxCh09
			// 
			this.TxCh09.BackColor = System.Drawing.Color.LightBlue;
			this.TxCh09.Location = new System.Drawing.Point(88, 182);
			this.TxCh09.Name = "TxCh09";
			this.TxCh09.ReadOnly = true;
			this.TxCh09.Size = new System.Drawing.Size(278, 19);
			this.TxCh09.TabIndex = 17;
			this.TxCh09.Enter += new System.EventHandler(this.GotForcus);
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(23, 185);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(57, 12);
			this.label9.TabIndex = 16;
			this.label9.Text = "チャンネル9";
			this.label9.Enter += new System.EventHandler(this.GotForcus);
			// 
			// TxCh10
			// 
			this.TxCh10.BackColor = System.Drawing.Color.LightBlue;
			this.TxCh10.Location = new System.Drawing.Point(88, 204);
			this.TxCh10.Name = "TxCh10";
			this.TxCh10.ReadOnly = true;
			this.TxCh10.Size = new System.Drawing.Size(278, 19);
			this.TxCh10.TabIndex = 19;
			this.TxCh10.Enter += new System.EventHandler(this.GotForcus);
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(23, 207);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(63, 12);
			this.label10.TabIndex = 18;
			this.label10.Text = "チャンネル10";
			this.label10.Enter += new System.EventHandler(this.GotForcus);
			// 
			// TxCh11
			// 
			this.TxCh11.BackColor = System.Drawing.Color.LightBlue;
			this.TxCh11.Location = new System.Drawing.Point(88, 226);
			this.TxCh11.Name = "TxCh11";
			this.TxCh11.ReadOnly = true;
			this.TxCh11.Size = new System.Drawing.Size(278, 19);
			this.TxCh11.TabIndex = 21;
			this.TxCh11.Enter += new System.EventHandler(this.GotForcus);
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(23, 229);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(63, 12);
			this.label11.TabIndex = 20;
			this.label11.Text = "チャンネル11";
			this.label11.Enter += new System.EventHandler(this.GotForcus);
			// 
			// TxCh12
			// 
			this.TxCh12.BackColor = System.Drawing.Color.LightBlue;
			this.TxCh12.Location = new System.Drawing.Point(88, 248);
			this.TxCh12.Name = "TxCh12";
			this.TxCh12.ReadOnly = true;
			this.TxCh12.Size = new System.Drawing.Size(278, 19);
			this.TxCh12.TabIndex = 23;
			this.TxCh12.Enter += new System.EventHandler(this.GotForcus);
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(23, 251);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(63, 12);
			this.label12.TabIndex = 22;
			this.label12.Text = "チャンネル12";
			this.label12.Enter += new System.EventHandler(this.GotForcus);
			// 
			// TxCh16
			// 
			this.TxCh16.BackColor = System.Drawing.Color.LightBlue;
			this.TxCh16.Location = new System.Drawing.Point(88, 336);
			this.TxCh16.Name = "TxCh16";
			this.TxCh16.ReadOnly = true;
			this.TxCh16.Size = new System.Drawing.Size(278, 19);
			this.TxCh16.TabIndex = 31;
			this.TxCh16.Enter += new System.EventHandler(this.GotForcus);
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(23, 339);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(41, 12);
			this.label13.TabIndex = 30;
			this.label13.Text = "選局↓";
			this.label13.Enter += new System.EventHandler(this.GotForcus);
			// 
			// TxCh15
			// 
			this.TxCh15.BackColor = System.Drawing.Color.LightBlue;
			this.TxCh15.Location = new System.Drawing.Point(88, 314);
			this.TxCh15.Name = "TxCh15";
			this.TxCh15.ReadOnly = true;
			this.TxCh15.Size = new System.Drawing.Size(278, 19);
			this.TxCh15.TabIndex = 29;
			this.TxCh15.Enter += new System.EventHandler(this.GotForcus);
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Location = new System.Drawing.Point(23, 317);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(41, 12);
			this.label14.TabIndex = 28;
			this.label14.Text = "選局↑";
			this.label14.Enter += new System.EventHandler(this.GotForcus);
			// 
			// TxCh14
			// 
			this.TxCh14.BackColor = System.Drawing.Color.LightBlue;
			this.TxCh14.Location = new System.Drawing.Point(88, 292);
			this.TxCh14.Name = "TxCh14";
			this.TxCh14.ReadOnly = true;
			this.TxCh14.Size = new System.Drawing.Size(278, 19);
			this.TxCh14.TabIndex = 27;
			this.TxCh14.Enter += new System.EventHandler(this.GotForcus);
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new System.Drawing.Point(23, 295);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(41, 12);
			this.label15.TabIndex = 26;
			this.label15.Text = "音量↓";
			this.label15.Enter += new System.EventHandler(this.GotForcus);
			// 
			// TxCh13
			// 
			this.TxCh13.BackColor = System.Drawing.Color.LightBlue;
			this.TxCh13.Location = new System.Drawing.Point(88, 270);
			this.TxCh13.Name = "TxCh13";
			this.TxCh13.ReadOnly = true;
			this.TxCh13.Size = new System.Drawing.Size(278, 19);
			this.TxCh13.TabIndex = 25;
			this.TxCh13.Enter += new System.EventHandler(this.GotForcus);
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.Location = new System.Drawing.Point(23, 273);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(41, 12);
			this.label16.TabIndex = 24;
			this.label16.Text = "音量↑";
			this.label16.Enter += new System.EventHandler(this.GotForcus);
			// 
			// label17
			// 
			this.label17.AutoSize = true;
			this.label17.Location = new System.Drawing.Point(12, 380);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(343, 12);
			this.label17.TabIndex = 33;
			this.label17.Text = "同じキー設定を割当てた場合、いずれか１つの設定のみ有効となります。";
			this.label17.Enter += new System.EventHandler(this.GotForcus);
			// 
			// BtnClose
			// 
			this.BtnClose.BackColor = System.Drawing.Color.LightCoral;
			this.BtnClose.Location = new System.Drawing.Point(291, 395);
			this.BtnClose.Name = "BtnClose";
			this.BtnClose.Size = new System.Drawing.Size(75, 23);
			this.BtnClose.TabIndex = 42;
			this.BtnClose.Text = "閉じる";
			this.BtnClose.UseVisualStyleBackColor = false;
			this.BtnClose.Click += new System.EventHandler(this.BtnClose_Click);
			this.BtnClose.Enter += new System.EventHandler(this.GotForcus);
			// 
			// TxCh17
			// 
			this.TxCh17.BackColor = System.Drawing.Color.LightBlue;
			this.TxCh17.Location = new System.Drawing.Point(88, 358);
			this.TxCh17.Name = "TxCh17";
			this.TxCh17.ReadOnly = true;
			this.TxCh17.Size = new System.Drawing.Size(278, 19);
			this.TxCh17.TabIndex = 32;
			this.TxCh17.Enter += new System.EventHandler(this.GotForcus);
			// 
			// label20
			// 
			this.label20.AutoSize = true;
			this.label20.Location = new System.Drawing.Point(7, 361);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(75, 12);
			this.label20.TabIndex = 41;
			this.label20.Text = "チャンネル切替";
			this.label20.Enter += new System.EventHandler(this.GotForcus);
			// 
			// BtnClear
			// 
			this.BtnClear.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
			this.BtnClear.Location = new System.Drawing.Point(129, 395);
			this.BtnClear.Name = "BtnClear";
			this.BtnClear.Size = new System.Drawing.Size(75, 23);
			this.BtnClear.TabIndex = 40;
			this.BtnClear.Text = "元に戻す";
			this.BtnClear.UseVisualStyleBackColor = false;
			this.BtnClear.Click += new System.EventHandler(this.BtnClear_Click);
			this.BtnClear.Enter += new System.EventHandler(this.GotForcus);
			// 
			// BtnSave
			// 
			this.BtnSave.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
			this.BtnSave.Location = new System.Drawing.Point(210, 395);
			this.BtnSave.Name = "BtnSave";
			this.BtnSave.Size = new System.Drawing.Size(75, 23);
			this.BtnSave.TabIndex = 41;
			this.BtnSave.Text = "設定を保存";
			this.BtnSave.UseVisualStyleBackColor = false;
			this.BtnSave.Click += new System.EventHandler(this.BtnSave_Click);
			this.BtnSave.Enter += new System.EventHandler(this.GotForcus);
			// 
			// Form3
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(372, 423);
			this.Controls.Add(this.BtnSave);
			this.Controls.Add(this.BtnClear);
			this.Controls.Add(this.TxCh17);
			this.Controls.Add(this.label20);
			this.Controls.Add(this.BtnClose);
			this.Controls.Add(this.label17);
			this.Controls.Add(this.TxCh16);
			this.Controls.Add(this.label13);
			this.Controls.Add(this.TxCh15);
			this.Controls.Add(this.label14);
			this.Controls.Add(this.TxCh14);
			this.Controls.Add(this.label15);
			this.Controls.Add(this.TxCh13);
			this.Controls.Add(this.label16);
			this.Controls.Add(this.TxCh12);
			this.Controls.Add(this.label12);
			this.Controls.Add(this.TxCh11);
			this.Controls.Add(this.label11);
			this.Controls.Add(this.TxCh10);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.TxCh09);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.TxCh08);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.TxCh07);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.TxCh06);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.TxCh05);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.TxCh04);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.TxCh03);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.TxCh02);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.TxCh01);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Form3";
			this.Text = "キー設定";
			this.Load += new System.EventHandler(this.Form3_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion

		private void Form3_Load(object sender, System.EventArgs e)
		{
			StdRemocon.kMode = KeyMode.KeyToWindow;
			// Published so key input handled elsewhere can reach keyDsp on this instance.
			Form3Instance = this ;
			//配列生成
			for(int i=0;i<General.constKeyNum;i++)
			{	
				// Must run before GetDefault, whose out arguments write straight into these rows.
				iKey[i] = new int[4];
			}
			GetDefault();
		}

		/// <summary> 割り当てボタン押下 </summary>
		private void BtnAllocate_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.MessageBox.Show(System.Windows.Forms.Keys.A.ToString()) ;
		}

		/// <summary> 閉じるボタン押下 </summary>
		private void BtnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary> 保存ボタン押下 </summary>
		private void BtnSave_Click(object sender, System.EventArgs e)
		{
			for(int i=0;i<General.constKeyNum;i++)
			{	
				// Every slot is written, whether or not it was edited.
				StdRemocon.setKeyCode(i,iKey[i],true);
			}
		}

		/// <summary> フォーカスセット </summary>
		private void GotForcus(object sender, System.EventArgs e)
		{
			// TextBox なら保持
			if(sender.GetType() == typeof(TextBox))
			{
				// The match is on the exact type, so only plain TextBox controls become the
				// target; entering a button clears it, so key input after clicking one is ignored
				// until a box is focused again.
				txNowText = (TextBox)sender;
			}
			// そうでないなら破棄
			else
			{
				txNowText = null;
			}
		}

		/// <summary> クリアボタン押下 </summary>
		private void BtnClear_Click(object sender, System.EventArgs e)
		{
			// Re-reading from StdRemocon overwrites unsaved edits in iKey and in the boxes.
			GetDefault();
		}
		
		/// <summary> 
		/// 定義済みキーを読み込み 
		/// </summary>
		private void GetDefault()
		{
			for(int i=0;i<General.constKeyNum;i++)
			{	
				// Each row is filled in place and then rendered, so iKey and the boxes match after
				// this loop.
				StdRemocon.getKeyCode(i ,out iKey[i][0],out iKey[i][1],out iKey[i][2],out iKey[i][3]);			
				setKeyString(i);
			}
		}

		/// <summary> 
		/// KeyInputBox からやってくる
		/// </summary>
		public void keyDsp(int kShift,int kAlt,int kControl,int kCode)
		{		
			// NULLで無い＝いずれかの入力BOXがフォーカスを有している
			if(txNowText != null)
			{
				// 表示されている対象情報を配列に格納
				int num = int.Parse(txNowText.Name.Substring(4,2)) - 1;
				// The slot comes from the box name's last two digits: "TxCh07" gives 7 - 1 = 6.
				iKey[num][0] = kShift;
				iKey[num][1] = kAlt;
				iKey[num][2] = kControl;
				iKey[num][3] = kCode;
				// テキスト表示
				setKeyString(num);
			}
		}	

		/// <summary> 
		/// デフォルトのキー情報表示
		/// </summary>
		private void setKeyString(int num)
		{
			// The slot maps back to its box by the same naming: slot 6 formats as "TxCh07".
			Control[] c = this.Controls.Find("TxCh"+(num+1).ToString("00"), true);
			// Zero values are skipped and the others print as Keys enum names separated by spaces,
			// so {0,0,0,65} shows just "A".
			c[0].Text = 
				(iKey[num][0]==0? "":(System.Windows.Forms.Keys)iKey[num][0]+" ") +
				(iKey[num][1]==0? "":(System.Windows.Forms.Keys)iKey[num][1]+" ") +
				(iKey[num][2]==0? "":(System.Windows.Forms.Keys)iKey[num][2]+" ") +
				(iKey[num][3]==0? "":((System.Windows.Forms.Keys)iKey[num][3]).ToString());
		}

	}
}
