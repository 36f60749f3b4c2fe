/*
 * Edits the port, the group names and active flags, every channel entry and the external inputs.
 * The values are copied from StdRemocon into controls and into the working array sCh, which holds
 * every group, so switching groups in CbSel keeps unsaved edits. Saving writes all of it back,
 * changes the controller's port and refreshes the main form. Closing without saving discards the
 * edits. While the form is open it sets the key mode so hotkeys are discarded.
 */
using System;
using System.Windows.Forms;

namespace AquosRemocon
{
	/// <summary>
	/// 設定画面 (COMポート・切替・チャンネル・外部入力)
	/// </summary>
	public class Form2 : System.Windows.Forms.Form
	{
		/// <summary>
		/// 全切替のチャンネル {名前,コマンド}。添字は 切替 * 12 + チャンネル
		/// </summary>
		private string[,] sCh = new string[General.constChSelNum, 2];
		/// <summary>
		/// DgvCh に表示中の切替
		/// </summary>
		private int iSel = 0;

		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox TxCOM;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox TxSel1;
		private System.Windows.Forms.CheckBox ChkSel1;
		private System.Windows.Forms.TextBox TxSel2;
		private System.Windows.Forms.CheckBox ChkSel2;
		private System.Windows.Forms.TextBox TxSel3;
		private System.Windows.Forms.CheckBox ChkSel3;
		private System.Windows.Forms.TextBox TxSel4;
		private System.Windows.Forms.CheckBox ChkSel4;
		private System.Windows.Forms.TextBox TxSel5;
		private System.Windows.Forms.CheckBox ChkSel5;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox CbSel;
		private System.Windows.Forms.DataGridView DgvCh;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.DataGridView DgvExt;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox TxCmd;
		private System.Windows.Forms.Button BtnSend;
		private System.Windows.Forms.Button BtnSave;
		private System.Windows.Forms.Button BtnClose;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColChName;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColChCmd;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColExtName;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColExtCmd;

		#region Windows フォーム デザイナで生成されたコード

		public Form2()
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
			this.label1 = new System.Windows.Forms.Label();
			this.TxCOM = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.TxSel1 = new System.Windows.Forms.TextBox();
			this.ChkSel1 = new System.Windows.Forms.CheckBox();
			this.TxSel2 = new System.Windows.Forms.TextBox();
			this.ChkSel2 = new System.Windows.Forms.CheckBox();
			this.TxSel3 = new System.Windows.Forms.TextBox();
			this.ChkSel3 = new System.Windows.Forms.CheckBox();
			this.TxSel4 = new System.Windows.Forms.TextBox();
			this.ChkSel4 = new System.Windows.Forms.CheckBox();
			this.TxSel5 = new System.Windows.Forms.TextBox();
			this.ChkSel5 = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.CbSel = new System.Windows.Forms.ComboBox();
			this.DgvCh = new System.Windows.Forms.DataGridView();
			this.label4 = new System.Windows.Forms.Label();
			this.DgvExt = new System.Windows.Forms.DataGridView();
			this.label5 = new System.Windows.Forms.Label();
			this.TxCmd = new System.Windows.Forms.TextBox();
			this.BtnSend = new System.Windows.Forms.Button();
			this.BtnSave = new System.Windows.Forms.Button();
			this.BtnClose = new System.Windows.Forms.Button();
			this.ColChName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColChCmd = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColExtName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColExtCmd = new System.Windows.Forms.DataGridViewTextBoxColumn();
			((System.ComponentModel.ISupportInitialize)(this.DgvCh)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.DgvExt)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(58, 12);
			this.label1.TabIndex = 0;
			this.label1.Text = "COMポート";
			// 
			// TxCOM
			// 
			this.TxCOM.Location = new System.Drawing.Point(70, 6);
			this.TxCOM.Name = "TxCOM";
			this.TxCOM.Size = new System.Drawing.Size(120, 19);
			this.TxCOM.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(41, 12);
			this.label2.TabIndex = 2;
			this.label2.Text = "切替名";
			// 
			// TxSel1
			// 
			this.TxSel1.Location = new System.Drawing.Point(6, 48);
			this.TxSel1.Name = "TxSel1";
			this.TxSel1.Size = new System.Drawing.Size(150, 19);
			this.TxSel1.TabIndex = 3;
			// 
			// ChkSel1
			// 
			this.ChkSel1.AutoSize = true;
			this.ChkSel1.Location = new System.Drawing.Point(162, 50);
			this.ChkSel1.Name = "ChkSel1";
			this.ChkSel1.Size = new System.Drawing.Size(48, 16);
			this.ChkSel1.TabIndex = 4;
			this.ChkSel1.Text = "有効";
			this.ChkSel1.UseVisualStyleBackColor = true;
			// 
			// TxSel2
			// 
			this.TxSel2.Location = new System.Drawing.Point(6, 72);
			this.TxSel2.Name = "TxSel2";
			this.TxSel2.Size = new System.Drawing.Size(150, 19);
			this.TxSel2.TabIndex = 5;
			// 
			// ChkSel2
			// 
			this.ChkSel2.AutoSize = true;
			this.ChkSel2.Location = new System.Drawing.Point(162, 74);
			this.ChkSel2.Name = "ChkSel2";
			this.ChkSel2.Size = new System.Drawing.Size(48, 16);
			this.ChkSel2.TabIndex = 6;
			this.ChkSel2.Text = "有効";
			this.ChkSel2.UseVisualStyleBackColor = true;
			// 
			// TxSel3
			// 
			this.TxSel3.Location = new System.Drawing.Point(6, 96);
			this.TxSel3.Name = "TxSel3";
			this.TxSel3.Size = new System.Drawing.Size(150, 19);
			this.TxSel3.TabIndex = 7;
			// 
			// ChkSel3
			// 
			this.ChkSel3.AutoSize = true;
			this.ChkSel3.Location = new System.Drawing.Point(162, 98);
			this.ChkSel3.Name = "ChkSel3";
			this.ChkSel3.Size = new System.Drawing.Size(48, 16);
			this.ChkSel3.TabIndex = 8;
			this.ChkSel3.Text = "有効";
			this.ChkSel3.UseVisualStyleBackColor = true;
			// 
			// TxSel4
			// 
			this.TxSel4.Location = new System.Drawing.Point(6, 120);
			this.TxSel4.Name = "TxSel4";
			this.TxSel4.Size = new System.Drawing.Size(150, 19);
			this.TxSel4.TabIndex = 9;
			// 
			// ChkSel4
			// 
			this.ChkSel4.AutoSize = true;
			this.ChkSel4.Location = new System.Drawing.Point(162, 122);
			this.ChkSel4.Name = "ChkSel4";
			this.ChkSel4.Size = new System.Drawing.Size(48, 16);
			this.ChkSel4.TabIndex = 10;
			this.ChkSel4.Text = "有効";
			this.ChkSel4.UseVisualStyleBackColor = true;
			// 
			// TxSel5
			// 
			this.TxSel5.Location = new System.Drawing.Point(6, 144);
			this.TxSel5.Name = "TxSel5";
			this.TxSel5.Size = new System.Drawing.Size(150, 19);
			this.TxSel5.TabIndex = 11;
			// 
			// ChkSel5
			// 
			this.ChkSel5.AutoSize = true;
			this.ChkSel5.Location = new System.Drawing.Point(162, 146);
			this.ChkSel5.Name = "ChkSel5";
			this.ChkSel5.Size = new System.Drawing.Size(48, 16);
			this.ChkSel5.TabIndex = 12;
			this.ChkSel5.Text = "有効";
			this.ChkSel5.UseVisualStyleBackColor = true;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 175);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(53, 12);
			this.label3.TabIndex = 13;
			this.label3.Text = "チャンネル";
			// 
			// CbSel
			// 
			this.CbSel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.CbSel.Items.AddRange(new object[] {
			"切替1",
			"切替2",
			"切替3",
			"切替4",
			"切替5"});
			this.CbSel.Location = new System.Drawing.Point(70, 172);
			this.CbSel.Name = "CbSel";
			this.CbSel.Size = new System.Drawing.Size(120, 20);
			this.CbSel.TabIndex = 14;
			this.CbSel.SelectedIndexChanged += new System.EventHandler(this.CbSel_SelectedIndexChanged);
			// 
			// DgvCh
			// 
			this.DgvCh.AllowUserToAddRows = false;
			this.DgvCh.AllowUserToDeleteRows = false;
			this.DgvCh.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.DgvCh.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.ColChName,
			this.ColChCmd});
			this.DgvCh.Location = new System.Drawing.Point(6, 198);
			this.DgvCh.Name = "DgvCh";
			this.DgvCh.RowHeadersVisible = false;
			this.DgvCh.RowTemplate.Height = 21;
			this.DgvCh.Size = new System.Drawing.Size(270, 222);
			this.DgvCh.TabIndex = 15;
			// 
			// ColChName
			// 
			this.ColChName.HeaderText = "名前";
			this.ColChName.Name = "ColChName";
			this.ColChName.Width = 150;
			// 
			// ColChCmd
			// 
			this.ColChCmd.HeaderText = "コマンド";
			this.ColChCmd.Name = "ColChCmd";
			this.ColChCmd.Width = 100;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(286, 9);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(53, 12);
			this.label4.TabIndex = 16;
			this.label4.Text = "外部入力";
			// 
			// DgvExt
			// 
			this.DgvExt.AllowUserToAddRows = false;
			this.DgvExt.AllowUserToDeleteRows = false;
			this.DgvExt.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.DgvExt.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.ColExtName,
			this.ColExtCmd});
			this.DgvExt.Location = new System.Drawing.Point(286, 24);
			this.DgvExt.Name = "DgvExt";
			this.DgvExt.RowHeadersVisible = false;
			this.DgvExt.RowTemplate.Height = 21;
			this.DgvExt.Size = new System.Drawing.Size(270, 396);
			this.DgvExt.TabIndex = 17;
			// 
			// ColExtName
			// 
			this.ColExtName.HeaderText = "名前";
			this.ColExtName.Name = "ColExtName";
			this.ColExtName.Width = 150;
			// 
			// ColExtCmd
			// 
			this.ColExtCmd.HeaderText = "コマンド";
			this.ColExtCmd.Name = "ColExtCmd";
			this.ColExtCmd.Width = 100;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(6, 433);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(48, 12);
			this.label5.TabIndex = 18;
			this.label5.Text = "コマンド";
			// 
			// TxCmd
			// 
			this.TxCmd.Location = new System.Drawing.Point(60, 430);
			this.TxCmd.Name = "TxCmd";
			this.TxCmd.Size = new System.Drawing.Size(100, 19);
			this.TxCmd.TabIndex = 19;
			// 
			// BtnSend
			// 
			this.BtnSend.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
			this.BtnSend.Location = new System.Drawing.Point(166, 428);
			this.BtnSend.Name = "BtnSend";
			this.BtnSend.Size = new System.Drawing.Size(60, 23);
			this.BtnSend.TabIndex = 20;
			this.BtnSend.Text = "送信";
			this.BtnSend.UseVisualStyleBackColor = false;
			this.BtnSend.Click += new System.EventHandler(this.BtnSend_Click);
			// 
			// BtnSave
			// 
			this.BtnSave.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
			this.BtnSave.Location = new System.Drawing.Point(400, 428);
			this.BtnSave.Name = "BtnSave";
			this.BtnSave.Size = new System.Drawing.Size(75, 23);
			this.BtnSave.TabIndex = 21;
			this.BtnSave.Text = "設定を保存";
			this.BtnSave.UseVisualStyleBackColor = false;
			this.BtnSave.Click += new System.EventHandler(this.BtnSave_Click);
			// 
			// BtnClose
			// 
			this.BtnClose.BackColor = System.Drawing.Color.LightCoral;
			this.BtnClose.Location = new System.Drawing.Point(481, 428);
			this.BtnClose.Name = "BtnClose";
			this.BtnClose.Size = new System.Drawing.Size(75, 23);
			this.BtnClose.TabIndex = 22;
			this.BtnClose.Text = "閉じる";
			this.BtnClose.UseVisualStyleBackColor = false;
			this.BtnClose.Click += new System.EventHandler(this.BtnClose_Click);
			// 
			// Form2
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(562, 457);
			this.Controls.Add(this.BtnClose);
			this.Controls.Add(this.BtnSave);
			this.Controls.Add(this.BtnSend);
			this.Controls.Add(this.TxCmd);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.DgvExt);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.DgvCh);
			this.Controls.Add(this.CbSel);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.ChkSel5);
			this.Controls.Add(this.TxSel5);
			this.Controls.Add(this.ChkSel4);
			this.Controls.Add(this.TxSel4);
			this.Controls.Add(this.ChkSel3);
			this.Controls.Add(this.TxSel3);
			this.Controls.Add(this.ChkSel2);
			this.Controls.Add(this.TxSel2);
			this.Controls.Add(this.ChkSel1);
			this.Controls.Add(this.TxSel1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.TxCOM);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Form2";
			this.Text = "設定";
			this.Load += new System.EventHandler(this.Form2_Load);
			((System.ComponentModel.ISupportInitialize)(this.DgvCh)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.DgvExt)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion

		private void Form2_Load(object sender, System.EventArgs e)
		{
			// 開いている間のホットキーは破棄
			StdRemocon.kMode = KeyMode.KeyThrow;
			TxCOM.Text = StdRemocon.sCOM;
			for(int i=0;i<General.constSelNum;i++)
			{
				this.Controls.Find("TxSel"+(i+1), true)[0].Text = StdRemocon.getSelName(i);
				((CheckBox)this.Controls.Find("ChkSel"+(i+1), true)[0]).Checked = StdRemocon.getSelActive(i);
			}
			for(int i=0;i<General.constChSelNum;i++)
			{
				// Flat index example with twelve channels per group: i=13 is group 1, channel 1.
				sCh[i,0] = StdRemocon.getChannelName(i / General.constChNum, i % General.constChNum);
				sCh[i,1] = StdRemocon.getChannelCmd(i / General.constChNum, i % General.constChNum);
			}
			// Group 0 rows must exist before SelectedIndex is set below, because that raises
			// CbSel_SelectedIndexChanged, which reads DgvCh.Rows[i].
			for(int i=0;i<General.constChNum;i++)
			{
				DgvCh.Rows.Add(sCh[i,0], sCh[i,1]);
			}
			for(int i=0;i<General.constExtNum;i++)
			{
				DgvExt.Rows.Add(StdRemocon.getExtName(i), StdRemocon.getExtCmd(i));
			}
			// With iSel still 0, the handler first stores the group 0 grid back into its own slots
			// and then shows it again.
			CbSel.SelectedIndex = 0;
		}

		/// <summary> 切替の選択 </summary>
		private void CbSel_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// 表示中の切替の入力を保持してから、選んだ切替を表示
			GetChannelGrid();
			// Must come after GetChannelGrid; otherwise the grid's old contents would be stored
			// under the newly chosen group.
			iSel = CbSel.SelectedIndex;
			for(int i=0;i<General.constChNum;i++)
			{
				// For example, iSel 2 shows entries 24 through 35.
				DgvCh.Rows[i].Cells[0].Value = sCh[iSel * General.constChNum + i, 0];
				DgvCh.Rows[i].Cells[1].Value = sCh[iSel * General.constChNum + i, 1];
			}
		}

		private void GetChannelGrid()
		{
			// Commits a cell that is still being edited so its text is included.
			DgvCh.EndEdit();
			for(int i=0;i<General.constChNum;i++)
			{
				sCh[iSel * General.constChNum + i, 0] = CellText(DgvCh, i, 0);
				sCh[iSel * General.constChNum + i, 1] = CellText(DgvCh, i, 1);
			}
		}

		/// <summary> 
		/// 空のセルは ""
		/// </summary>
		private static string CellText(DataGridView dgv, int row, int col)
		{
			return Convert.ToString(dgv.Rows[row].Cells[col].Value);
		}

		/// <summary> 保存ボタン押下 </summary>
		private void BtnSave_Click(object sender, System.EventArgs e)
		{
			// Only the group on screen needs reading, because other groups were stored in sCh when
			// the selection changed.
			GetChannelGrid();
			// External inputs are read straight from their cells, so a pending edit has to be
			// committed first.
			DgvExt.EndEdit();
			for(int i=0;i<General.constSelNum;i++)
			{
				StdRemocon.setSel(i, this.Controls.Find("TxSel"+(i+1), true)[0].Text, ((CheckBox)this.Controls.Find("ChkSel"+(i+1), true)[0]).Checked, true);
			}
			for(int i=0;i<General.constChSelNum;i++)
			{
				StdRemocon.setChannel(i / General.constChNum, i % General.constChNum, sCh[i,0], sCh[i,1], true);
			}
			for(int i=0;i<General.constExtNum;i++)
			{
				StdRemocon.setExt(i, CellText(DgvExt, i, 0), CellText(DgvExt, i, 1), true);
			}
			StdRemocon.setCOM(TxCOM.Text);
			// Passes the same text to the running controller so the new port takes effect without
			// a restart.
			Form1.Form1Instance.aquosCtrl.PortChange(TxCOM.Text);
			// メイン画面の表示を更新
			Form1.Form1Instance.SetButtons();
		}

		/// <summary> 送信ボタン押下 (結果は AquosCtrl が表示) </summary>
		private void BtnSend_Click(object sender, System.EventArgs e)
		{
			// The text is passed as typed, including an empty string.
			Form1.Form1Instance.aquosCtrl.Execute(TxCmd.Text, AquosMode.CommandFromForm2);
		}

		/// <summary> 閉じるボタン押下 </summary>
		private void BtnClose_Click(object sender, System.EventArgs e)
		{
			// Form1.OpenDialog disposes this form afterwards and restores direct key handling.
			this.Close();
		}
	}
}
