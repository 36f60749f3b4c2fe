/*
 * Runs the main remote-control window. At load it reads the settings, opens a controller on the
 * configured port and starts the keyboard hook. After that, button clicks, the external-input
 * combo and hooked keys are all turned into command strings for aquosCtrl.Execute. The group index
 * iSel decides which channel names and commands the twelve channel buttons use, and which icon the
 * window and the tray show. Calls from other threads go through OnUI. Closing the window only
 * hides it; the tray menu's exit item unhooks the keys, disposes the controller and the icon, and
 * then exits.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AquosRemocon.Properties;

namespace AquosRemocon
{
	/// <summary>
	/// メイン画面。通知領域に常駐し、ボタンとホットキーでテレビを操作する。
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// AquosCtrl、KeyCapture、Form2 から参照される
		/// </summary>
		public static Form1 Form1Instance;
		/// <summary>
		/// Created in Form1_Load; Form2 sends commands and port changes through it via
		/// Form1Instance.
		/// </summary>
		public AquosCtrl aquosCtrl;
		/// <summary>
		/// 切替1～5 のアイコン
		/// </summary>
		private static Icon[] selIcon = { Resources.iconB, Resources.iconG, Resources.iconP, Resources.iconR, Resources.iconY };
		/// <summary>
		/// Zero-based index of the current group; it indexes selIcon and is the first argument of
		/// getChannelName and getChannelCmd.
		/// </summary>
		private int iSel = 0;
		/// <summary>
		/// Last volume shown; it is written only through the SetVolume setter.
		/// </summary>
		private int iVolume = 0;

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Button BtnSel1;
		private System.Windows.Forms.Button BtnSel2;
		private System.Windows.Forms.Button BtnSel3;
		private System.Windows.Forms.Button BtnSel4;
		private System.Windows.Forms.Button BtnSel5;
		private System.Windows.Forms.Button BtnCh01;
		private System.Windows.Forms.Button BtnCh02;
		private System.Windows.Forms.Button BtnCh03;
		private System.Windows.Forms.Button BtnCh04;
		private System.Windows.Forms.Button BtnCh05;
		private System.Windows.Forms.Button BtnCh06;
		private System.Windows.Forms.Button BtnCh07;
		private System.Windows.Forms.Button BtnCh08;
		private System.Windows.Forms.Button BtnCh09;
		private System.Windows.Forms.Button BtnCh10;
		private System.Windows.Forms.Button BtnCh11;
		private System.Windows.Forms.Button BtnCh12;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox CbExt;
		private System.Windows.Forms.Button BtnVolDown;
		private System.Windows.Forms.Label LbVolume;
		private System.Windows.Forms.Button BtnVolUp;
		private System.Windows.Forms.Button BtnChDown;
		private System.Windows.Forms.Button BtnChUp;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox TxSend;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox TxResp;
		private System.Windows.Forms.Button BtnSetting;
		private System.Windows.Forms.Button BtnKeySetting;
		private System.Windows.Forms.NotifyIcon notifyIcon1;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem MenuExit;

		#region Windows フォーム デザイナで生成されたコード

		public Form1()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
			// Set after InitializeComponent; if a second Form1 were built it would replace this
			// reference.
			Form1Instance = this;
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
			this.components = new System.ComponentModel.Container();
			this.BtnSel1 = new System.Windows.Forms.Button();
			this.BtnSel2 = new System.Windows.Forms.Button();
			this.BtnSel3 = new System.Windows.Forms.Button();
			this.BtnSel4 = new System.Windows.Forms.Button();
			this.BtnSel5 = new System.Windows.Forms.Button();
			this.BtnCh01 = new System.Windows.Forms.Button();
			this.BtnCh02 = new System.Windows.Forms.Button();
			this.BtnCh03 = new System.Windows.Forms.Button();
			this.BtnCh04 = new System.Windows.Forms.Button();
			this.BtnCh05 = new System.Windows.Forms.Button();
			this.BtnCh06 = new System.Windows.Forms.Button();
			this.BtnCh07 = new System.Windows.Forms.Button();
			this.BtnCh08 = new System.Windows.Forms.Button();
			this.BtnCh09 = new System.Windows.Forms.Button();
			this.BtnCh10 = new System.Windows.Forms.Button();
			this.BtnCh11 = new System.Windows.Forms.Button();
			this.BtnCh12 = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.CbExt = new System.Windows.Forms.ComboBox();
			this.BtnVolDown = new System.Windows.Forms.Button();
			this.LbVolume = new System.Windows.Forms.Label();
			this.BtnVolUp = new System.Windows.Forms.Button();
			this.BtnChDown = new System.Windows.Forms.Button();
			this.BtnChUp = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.TxSend = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.TxResp = new System.Windows.Forms.TextBox();
			this.BtnSetting = new System.Windows.Forms.Button();
			this.BtnKeySetting = new System.Windows.Forms.Button();
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.MenuExit = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// BtnSel1
			// 
			this.BtnSel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
			this.BtnSel1.Location = new System.Drawing.Point(6, 6);
			this.BtnSel1.Name = "BtnSel1";
			this.BtnSel1.Size = new System.Drawing.Size(66, 23);
			this.BtnSel1.TabIndex = 0;
			this.BtnSel1.UseVisualStyleBackColor = false;
			this.BtnSel1.Click += new System.EventHandler(this.BtnSel_Click);
			// 
			// BtnSel2
			// 
			this.BtnSel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
			this.BtnSel2.Location = new System.Drawing.Point(76, 6);
			this.BtnSel2.Name = "BtnSel2";
			this.BtnSel2.Size = new System.Drawing.Size(66, 23);
			this.BtnSel2.TabIndex = 1;
			this.BtnSel2.UseVisualStyleBackColor = false;
			this.BtnSel2.Click += new System.EventHandler(this.BtnSel_Click);
			// 
			// BtnSel3
			// 
			this.BtnSel3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
			this.BtnSel3.Location = new System.Drawing.Point(146, 6);
			this.BtnSel3.Name = "BtnSel3";
			this.BtnSel3.Size = new System.Drawing.Size(66, 23);
			this.BtnSel3.TabIndex = 2;
			this.BtnSel3.UseVisualStyleBackColor = false;
			this.BtnSel3.Click += new System.EventHandler(this.BtnSel_Click);
			// 
			// BtnSel4
			// 
			this.BtnSel4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
			this.BtnSel4.Location = new System.Drawing.Point(216, 6);
			this.BtnSel4.Name = "BtnSel4";
			this.BtnSel4.Size = new System.Drawing.Size(66, 23);
			this.BtnSel4.TabIndex = 3;
			this.BtnSel4.UseVisualStyleBackColor = false;
			this.BtnSel4.Click += new System.EventHandler(this.BtnSel_Click);
			// 
			// BtnSel5
			// 
			this.BtnSel5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
			this.BtnSel5.Location = new System.Drawing.Point(286, 6);
			this.BtnSel5.Name = "BtnSel5";
			this.BtnSel5.Size = new System.Drawing.Size(66, 23);
			this.BtnSel5.TabIndex = 4;
			this.BtnSel5.UseVisualStyleBackColor = false;
			this.BtnSel5.Click += new System.EventHandler(this.BtnSel_Click);
			// 
			// BtnCh01
			// 
			this.BtnCh01.BackColor = System.Drawing.Color.LightBlue;
			this.BtnCh01.Location = new System.Drawing.Point(6, 35);
			this.BtnCh01.Name = "BtnCh01";
			this.BtnCh01.Size = new System.Drawing.Size(83, 30);
			this.BtnCh01.TabIndex = 5;
			this.BtnCh01.UseVisualStyleBackColor = false;
			this.BtnCh01.Click += new System.EventHandler(this.BtnCh_Click);
			// 
			// BtnCh02
			// 
			this.BtnCh02.BackColor = System.Drawing.Color.LightBlue;
			this.BtnCh02.Location = new System.Drawing.Point(93, 35);
			this.BtnCh02.Name = "BtnCh02";
			this.BtnCh02.Size = new System.Drawing.Size(83, 30);
			this.BtnCh02.TabIndex = 6;
			this.BtnCh02.UseVisualStyleBackColor = false;
			this.BtnCh02.Click += new System.EventHandler(this.BtnCh_Click);
			// 
			// BtnCh03
			// 
			this.BtnCh03.BackColor = System.Drawing.Color.LightBlue;
			this.BtnCh03.Location = new System.Drawing.Point(180, 35);
			this.BtnCh03.Name = "BtnCh03";
			this.BtnCh03.Size = new System.Drawing.Size(83, 30);
			this.BtnCh03.TabIndex = 7;
			this.BtnCh03.UseVisualStyleBackColor = false;
			this.BtnCh03.Click += new System.EventHandler(this.BtnCh_Click);
			// 
			// BtnCh04
			// 
			this.BtnCh04.BackColor = System.Drawing.Color.LightBlue;
			this.BtnCh04.Location = new System.Drawing.Point(267, 35);
			this.BtnCh04.Name = "BtnCh04";
			this.BtnCh04.Size = new System.Drawing.Size(83, 30);
			this.BtnCh04.TabIndex = 8;
			this.BtnCh04.UseVisualStyleBackColor = false;
			this.BtnCh04.Click += new System.EventHandler(this.BtnCh_Click);
			// 
			// BtnCh05
			// 
			this.BtnCh05.BackColor = System.Drawing.Color.LightBlue;
			this.BtnCh05.Location = new System.Drawing.Point(6, 69);
			this.BtnCh05.Name = "BtnCh05";
			this.BtnCh05.Size = new System.Drawing.Size(83, 30);
			this.BtnCh05.TabIndex = 9;
			this.BtnCh05.UseVisualStyleBackColor = false;
			this.BtnCh05.Click += new System.EventHandler(this.BtnCh_Click);
			// 
			// BtnCh06
			// 
			this.BtnCh06.BackColor = System.Drawing.Color.LightBlue;
			this.BtnCh06.Location = new System.Drawing.Point(93, 69);
			this.BtnCh06.Name = "BtnCh06";
			this.BtnCh06.Size = new System.Drawing.Size(83, 30);
			this.BtnCh06.TabIndex = 10;
			this.BtnCh06.UseVisualStyleBackColor = false;
			this.BtnCh06.Click += new System.EventHandler(this.BtnCh_Click);
			// 
			// BtnCh07
			// 
			this.BtnCh07.BackColor = System.Drawing.Color.LightBlue;
			this.BtnCh07.Location = new System.Drawing.Point(180, 69);
			this.BtnCh07.Name = "BtnCh07";
			this.BtnCh07.Size = new System.Drawing.Size(83, 30);
			this.BtnCh07.TabIndex = 11;
			this.BtnCh07.UseVisualStyleBackColor = false;
			this.BtnCh07.Click += new System.EventHandler(this.BtnCh_Click);
			// 
			// BtnCh08
			// 
			this.BtnCh08.BackColor = System.Drawing.Color.LightBlue;
			this.BtnCh08.Location = new System.Drawing.Point(267, 69);
			this.BtnCh08.Name = "BtnCh08";
			this.BtnCh08.Size = new System.Drawing.Size(83, 30);
			this.BtnCh08.TabIndex = 12;
			this.BtnCh08.UseVisualStyleBackColor = false;
			this.BtnCh08.Click += new System.EventHandler(this.BtnCh_Click);
			// 
			// BtnCh09
			// 
			this.BtnCh09.BackColor = System.Drawing.Color.LightBlue;
			this.BtnCh09.Location = new System.Drawing.Point(6, 103);
			this.BtnCh09.Name = "BtnCh09";
			this.BtnCh09.Size = new System.Drawing.Size(83, 30);
			this.BtnCh09.TabIndex = 13;
			this.BtnCh09.UseVisualStyleBackColor = false;
			this.BtnCh09.Click += new System.EventHandler(this.BtnCh_Click);
			// 
			// BtnCh10
			// 
			this.BtnCh10.BackColor = System.Drawing.Color.LightBlue;
			this.BtnCh10.Location = new System.Drawing.Point(93, 103);
			this.BtnCh10.Name = "BtnCh10";
			this.BtnCh10.Size = new System.Drawing.Size(83, 30);
			this.BtnCh10.TabIndex = 14;
			this.BtnCh10.UseVisualStyleBackColor = false;
			this.BtnCh10.Click += new System.EventHandler(this.BtnCh_Click);
			// 
			// BtnCh11
			// 
			this.BtnCh11.BackColor = System.Drawing.Color.LightBlue;
			this.BtnCh11.Location = new System.Drawing.Point(180, 103);
			this.BtnCh11.Name = "BtnCh11";
			this.BtnCh11.Size = new System.Drawing.Size(83, 30);
			this.BtnCh11.TabIndex = 15;
			this.BtnCh11.UseVisualStyleBackColor = false;
			this.BtnCh11.Click += new System.EventHandler(this.BtnCh_Click);
			// 
			// BtnCh12
			// 
			this.BtnCh12.BackColor = System.Drawing.Color.LightBlue;
			this.BtnCh12.Location = new System.Drawing.Point(267, 103);
			this.BtnCh12.Name = "BtnCh12";
			this.BtnCh12.Size = new System.Drawing.Size(83, 30);
			this.BtnCh12.TabIndex = 16;
			this.BtnCh12.UseVisualStyleBackColor = false;
			this.BtnCh12.Click += new System.EventHandler(this.BtnCh_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 145);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(53, 12);
			this.label1.TabIndex = 17;
			this.label1.Text = "外部入力";
			// 
			// CbExt
			// 
			this.CbExt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.CbExt.Location = new System.Drawing.Point(70, 142);
			this.CbExt.Name = "CbExt";
			this.CbExt.Size = new System.Drawing.Size(280, 20);
			this.CbExt.TabIndex = 18;
			this.CbExt.SelectionChangeCommitted += new System.EventHandler(this.CbExt_SelectionChangeCommitted);
			// 
			// BtnVolDown
			// 
			this.BtnVolDown.Location = new System.Drawing.Point(6, 170);
			this.BtnVolDown.Name = "BtnVolDown";
			this.BtnVolDown.Size = new System.Drawing.Size(60, 23);
			this.BtnVolDown.TabIndex = 19;
			this.BtnVolDown.Text = "音量↓";
			this.BtnVolDown.Click += new System.EventHandler(this.BtnVolDown_Click);
			// 
			// LbVolume
			// 
			this.LbVolume.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.LbVolume.Location = new System.Drawing.Point(70, 170);
			this.LbVolume.Name = "LbVolume";
			this.LbVolume.Size = new System.Drawing.Size(40, 23);
			this.LbVolume.TabIndex = 20;
			this.LbVolume.Text = "0";
			this.LbVolume.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// BtnVolUp
			// 
			this.BtnVolUp.Location = new System.Drawing.Point(114, 170);
			this.BtnVolUp.Name = "BtnVolUp";
			this.BtnVolUp.Size = new System.Drawing.Size(60, 23);
			this.BtnVolUp.TabIndex = 21;
			this.BtnVolUp.Text = "音量↑";
			this.BtnVolUp.Click += new System.EventHandler(this.BtnVolUp_Click);
			// 
			// BtnChDown
			// 
			this.BtnChDown.Location = new System.Drawing.Point(224, 170);
			this.BtnChDown.Name = "BtnChDown";
			this.BtnChDown.Size = new System.Drawing.Size(60, 23);
			this.BtnChDown.TabIndex = 22;
			this.BtnChDown.Text = "選局↓";
			this.BtnChDown.Click += new System.EventHandler(this.BtnChDown_Click);
			// 
			// BtnChUp
			// 
			this.BtnChUp.Location = new System.Drawing.Point(290, 170);
			this.BtnChUp.Name = "BtnChUp";
			this.BtnChUp.Size = new System.Drawing.Size(60, 23);
			this.BtnChUp.TabIndex = 23;
			this.BtnChUp.Text = "選局↑";
			this.BtnChUp.Click += new System.EventHandler(this.BtnChUp_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 203);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(29, 12);
			this.label2.TabIndex = 24;
			this.label2.Text = "送信";
			// 
			// TxSend
			// 
			this.TxSend.Location = new System.Drawing.Point(40, 200);
			this.TxSend.Name = "TxSend";
			this.TxSend.ReadOnly = true;
			this.TxSend.Size = new System.Drawing.Size(100, 19);
			this.TxSend.TabIndex = 25;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(150, 203);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(29, 12);
			this.label3.TabIndex = 26;
			this.label3.Text = "応答";
			// 
			// TxResp
			// 
			this.TxResp.Location = new System.Drawing.Point(184, 200);
			this.TxResp.Name = "TxResp";
			this.TxResp.ReadOnly = true;
			this.TxResp.Size = new System.Drawing.Size(166, 19);
			this.TxResp.TabIndex = 27;
			// 
			// BtnSetting
			// 
			this.BtnSetting.Location = new System.Drawing.Point(194, 226);
			this.BtnSetting.Name = "BtnSetting";
			this.BtnSetting.Size = new System.Drawing.Size(75, 23);
			this.BtnSetting.TabIndex = 28;
			this.BtnSetting.Text = "設定";
			this.BtnSetting.Click += new System.EventHandler(this.BtnSetting_Click);
			// 
			// BtnKeySetting
			// 
			this.BtnKeySetting.Location = new System.Drawing.Point(275, 226);
			this.BtnKeySetting.Name = "BtnKeySetting";
			this.BtnKeySetting.Size = new System.Drawing.Size(75, 23);
			this.BtnKeySetting.TabIndex = 29;
			this.BtnKeySetting.Text = "キー設定";
			this.BtnKeySetting.Click += new System.EventHandler(this.BtnKeySetting_Click);
			// 
			// notifyIcon1
			// 
			this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
			this.notifyIcon1.Text = "リモコン";
			this.notifyIcon1.Visible = true;
			this.notifyIcon1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseClick);
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.MenuExit});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(99, 26);
			// 
			// MenuExit
			// 
			this.MenuExit.Name = "MenuExit";
			this.MenuExit.Size = new System.Drawing.Size(98, 22);
			this.MenuExit.Text = "終了";
			this.MenuExit.Click += new System.EventHandler(this.MenuExit_Click);
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(356, 255);
			this.Controls.Add(this.BtnKeySetting);
			this.Controls.Add(this.BtnSetting);
			this.Controls.Add(this.TxResp);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.TxSend);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.BtnChUp);
			this.Controls.Add(this.BtnChDown);
			this.Controls.Add(this.BtnVolUp);
			this.Controls.Add(this.LbVolume);
			this.Controls.Add(this.BtnVolDown);
			this.Controls.Add(this.CbExt);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.BtnCh12);
			this.Controls.Add(this.BtnCh11);
			this.Controls.Add(this.BtnCh10);
			this.Controls.Add(this.BtnCh09);
			this.Controls.Add(this.BtnCh08);
			this.Controls.Add(this.BtnCh07);
			this.Controls.Add(this.BtnCh06);
			this.Controls.Add(this.BtnCh05);
			this.Controls.Add(this.BtnCh04);
			this.Controls.Add(this.BtnCh03);
			this.Controls.Add(this.BtnCh02);
			this.Controls.Add(this.BtnCh01);
			this.Controls.Add(this.BtnSel5);
			this.Controls.Add(this.BtnSel4);
			this.Controls.Add(this.BtnSel3);
			this.Controls.Add(this.BtnSel2);
			this.Controls.Add(this.BtnSel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "Form1";
			this.Text = "リモコン";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
			this.Load += new System.EventHandler(this.Form1_Load);
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion

		private void Form1_Load(object sender, System.EventArgs e)
		{
			// ReadIniFile must run first, because the next line reads sCOM to open the controller.
			StdRemocon.ReadIniFile();
			aquosCtrl = new AquosCtrl(StdRemocon.sCOM);
			KeyCapture.StartHook();
			// 最初の有効な切替を選ぶ
			while(iSel < General.constSelNum - 1 && !StdRemocon.getSelActive(iSel))
			{
				// Skips inactive groups but stops at the last index. With five groups and only the
				// third active, iSel ends at 2; with none active it ends at 4.
				iSel++;
			}
			SetButtons();
		}

		/// <summary> 
		/// 切替・チャンネル・外部入力の表示を設定し、音量を問い合わせる (Form2 の保存後にも呼ばれる)
		/// </summary>
		public void SetButtons()
		{
			for(int i=0;i<General.constSelNum;i++)
			{
				// Relies on buttons named BtnSel1 upward existing; for i=0 the name is "BtnSel1",
				// and [0] throws if no control matches.
				Control c = this.Controls.Find("BtnSel"+(i+1), true)[0];
				c.Text = StdRemocon.getSelName(i);
				c.Visible = StdRemocon.getSelActive(i);
			}
			SetChannel();
			Functions.SetIniToCombo(CbExt, General.keyExt, "00");
			// The volume label is refreshed by asking the device rather than by reusing iVolume.
			aquosCtrl.Execute("VOLM?", AquosMode.CommandGetVolume);
		}

		/// <summary> 
		/// 現在の切替のチャンネル名とアイコンを表示
		/// </summary>
		private void SetChannel()
		{
			for(int i=0;i<General.constChNum;i++)
			{
				// The "00" format builds two-digit names, so i=0 gives "BtnCh01" and i=11 gives
				// "BtnCh12".
				this.Controls.Find("BtnCh"+(i+1).ToString("00"), true)[0].Text = StdRemocon.getChannelName(iSel, i);
			}
			this.Icon = selIcon[iSel];
			notifyIcon1.Icon = selIcon[iSel];
		}

		/// <summary> 切替ボタン押下 </summary>
		private void BtnSel_Click(object sender, System.EventArgs e)
		{
			// Substring(6) strips "BtnSel", so "BtnSel3" gives 3 and iSel 2. This only changes
			// what is shown; nothing is sent.
			iSel = int.Parse(((Control)sender).Name.Substring(6)) - 1;
			SetChannel();
		}

		/// <summary> チャンネルボタン押下 </summary>
		private void BtnCh_Click(object sender, System.EventArgs e)
		{
			// "BtnCh07" yields "07", so 7 becomes channel index 6.
			SendChannel(int.Parse(((Control)sender).Name.Substring(5, 2)) - 1);
		}

		private void SendChannel(int ch)
		{
			aquosCtrl.Execute(StdRemocon.getChannelCmd(iSel, ch), AquosMode.CommandFromForm1);
		}

		/// <summary> 外部入力選択 </summary>
		private void CbExt_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			// SelectionChangeCommitted fires only on a user choice, so filling the combo in
			// SetButtons sends nothing.
			aquosCtrl.Execute(((NameCommand)CbExt.SelectedItem).sCommand, AquosMode.CommandFromForm1);
		}

		private void BtnVolUp_Click(object sender, System.EventArgs e)
		{
			SendVolume(iVolume + 1);
		}

		private void BtnVolDown_Click(object sender, System.EventArgs e)
		{
			SendVolume(iVolume - 1);
		}

		/// <summary> 
		/// 音量 (0～60) を表示して送信
		/// </summary>
		private void SendVolume(int vol)
		{
			// Clamps to 0–60; for example 61 becomes 60 and -1 becomes 0. On the UI thread OnUI
			// runs the setter at once, so the next line sends the clamped value, e.g. "VOLM60".
			SetVolume = Math.Max(0, Math.Min(60, vol));
			aquosCtrl.Execute("VOLM" + iVolume, AquosMode.CommandFromForm1);
		}

		private void BtnChUp_Click(object sender, System.EventArgs e)
		{
			aquosCtrl.Execute("CHUP", AquosMode.CommandFromForm1);
		}

		private void BtnChDown_Click(object sender, System.EventArgs e)
		{
			aquosCtrl.Execute("CHDW", AquosMode.CommandFromForm1);
		}

		private void BtnSetting_Click(object sender, System.EventArgs e)
		{
			OpenDialog(new Form2());
		}

		private void BtnKeySetting_Click(object sender, System.EventArgs e)
		{
			OpenDialog(new Form3());
		}

		/// <summary> 
		/// 設定画面を開き、閉じたらキー入力をこのプログラムの処理に戻す
		/// </summary>
		private void OpenDialog(Form dlg)
		{
			// ShowDialog blocks until the dialog closes; after that the key mode is reset so
			// hotkeys run KeyCommand again.
			dlg.ShowDialog(this);
			dlg.Dispose();
			StdRemocon.kMode = KeyMode.KeyDirect;
		}

		/// <summary> 
		/// 他のスレッドからの呼出しは UI スレッドへ渡す
		/// (Invoke は終了時の AquosCtrl.Dispose の Join とデッドロックするため BeginInvoke)
		/// </summary>
		private void OnUI(MethodInvoker m)
		{
			if(InvokeRequired)
			{
				// BeginInvoke queues the delegate and returns without waiting for it to run.
				BeginInvoke(m);
			}
			else
			{
				m();
			}
		}

		public string DspSendCommand
		{
			set { OnUI(delegate { TxSend.Text = value; }); }
		}

		public string DspRespInfo
		{
			set { OnUI(delegate { TxResp.Text = value; }); }
		}

		public int SetVolume
		{
			set { OnUI(delegate { iVolume = value; LbVolume.Text = value.ToString(); }); }
		}

		/// <summary> 
		/// KeyCapture からやってくる
		/// </summary>
		public void KeyInput(int kShift, int kAlt, int kControl, int kCode)
		{
			OnUI(delegate {
				// Any mode other than these two, such as the one Form2 sets, drops the key.
				switch(StdRemocon.kMode)
				{
					case KeyMode.KeyDirect:
						KeyCommand(StdRemocon.getKeyCommand(kShift, kAlt, kControl, kCode));
						break;
					case KeyMode.KeyToWindow:
						Form3.Form3Instance.keyDsp(kShift, kAlt, kControl, kCode);
						break;
				}
			});
		}

		/// <summary> 
		/// キー設定の番号 (Form3 の並び) の操作を行う
		/// </summary>
		private void KeyCommand(int num)
		{
			// Number from the key settings: -1 means unassigned, 12–15 repeat the volume and
			// channel up/down buttons, 16 moves to the next group, and any other value is sent as
			// a channel index of the current group.
			switch(num)
			{
				case -1:
					break;
				case 12:
					BtnVolUp_Click(null, null);
					break;
				case 13:
					BtnVolDown_Click(null, null);
					break;
				case 14:
					BtnChUp_Click(null, null);
					break;
				case 15:
					BtnChDown_Click(null, null);
					break;
				case 16:
					// 次の有効な切替
					for(int i=1;i<=General.constSelNum;i++)
					{
						if(StdRemocon.getSelActive((iSel + i) % General.constSelNum))
						{
							iSel = (iSel + i) % General.constSelNum;
							break;
						}
					}
					SetChannel();
					break;
				default:
					SendChannel(num);
					break;
			}
		}

		/// <summary> 閉じるボタンでは終了せず通知領域へ隠す </summary>
		private void Form1_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Only a user close is cancelled; Application.Exit closes with another reason, so the
			// form really closes.
			if(e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				this.Hide();
			}
		}

		private void notifyIcon1_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The right button is left to the ContextMenuStrip set on the icon.
			if(e.Button == MouseButtons.Left)
			{
				this.Show();
				this.Activate();
			}
		}

		/// <summary> 終了メニュー </summary>
		private void MenuExit_Click(object sender, System.EventArgs e)
		{
			// Unhooks the keys, releases the controller and removes the tray icon before
			// Application.Exit closes the hidden form.
			KeyCapture.EndHook();
			aquosCtrl.Dispose();
			notifyIcon1.Dispose();
			Application.Exit();
		}
	}
}
