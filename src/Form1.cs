/*
 * Hosts a grid whose current cell is put into edit mode after each move, and whose arrow keys work
 * in one of two modes kept in one field. After a move the mode is 1, and arrow keys step between
 * cells, with special handling at the first and last columns and rows. After a double-click on a
 * cell or its editor the mode is 0, and arrow keys move the caret inside the text instead. The
 * load handler sets Excel-like options, wires two more events and fills three cells.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;

namespace ExcelLikeArrowmoving
{
	public class Form1 : System.Windows.Forms.Form
	{
		private Syncfusion.Windows.Forms.Grid.GridControl gridControl1;
		/// <summary>
		/// Shared arrow-key mode: 1 steps between cells, 0 moves the caret. It starts at 1, both
		/// double-click handlers set it to 0, and each cell move resets it to 1.
		/// </summary>
		private int flag=1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Form1()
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
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.gridControl1 = new Syncfusion.Windows.Forms.Grid.GridControl();
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
			this.SuspendLayout();
			// 
			// gridControl1
			// 
			this.gridControl1.Location = new System.Drawing.Point(200, 72);
			this.gridControl1.Name = "gridControl1";
			this.gridControl1.Size = new System.Drawing.Size(384, 280);
			this.gridControl1.SmartSizeBox = false;
			this.gridControl1.TabIndex = 0;
			this.gridControl1.Text = "gridControl1";
			this.gridControl1.CurrentCellControlDoubleClick += new System.Windows.Forms.ControlEventHandler(this.gridControl1_CurrentCellControlDoubleClick);
			this.gridControl1.CurrentCellKeyDown += new System.Windows.Forms.KeyEventHandler(this.gridControl1_CurrentCellKeyDown);
			this.gridControl1.CurrentCellMoving += new Syncfusion.Windows.Forms.Grid.GridCurrentCellMovingEventHandler(this.gridControl1_CurrentCellMoving);
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(744, 454);
			this.Controls.Add(this.gridControl1);
			this.Name = "Form1";
			this.Text = "Form1";
			this.Load += new System.EventHandler(this.Form1_Load);
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
			this.ResumeLayout(false);

		}

		[STAThread]
		static void Main()
		{
			Application.Run(new Form1());
		}
		private void Form1_Load(object sender, System.EventArgs e)
		{
			// The grid activates a cell only on a double-click, but the move handler starts
			// editing on its own, so after moving with the arrow keys a cell is already editing.
			gridControl1.ActivateCurrentCellBehavior = Syncfusion.Windows.Forms.Grid.GridCellActivateAction.DblClickOnCell;
			gridControl1.ExcelLikeCurrentCell =true;
			gridControl1.ExcelLikeSelectionFrame=true;
			gridControl1.EnterKeyBehavior=Syncfusion.Windows.Forms.Grid.GridDirectionType.Down;
			gridControl1.CellDoubleClick +=new GridCellClickEventHandler(gridControl1_CellDoubleClick);
			gridControl1.CurrentCellMoved +=new GridCurrentCellMovedEventHandler(gridControl1_CurrentCellMoved);
			gridControl1[1,1].CellValue="Some Value";
			gridControl1[2,2].CellValue="Some Value";
			gridControl1[3,3].CellValue="Some Value";
		}
		/// <summary>
		/// Both branches act only while the cell is editing. The text box is null when the editor
		/// is not a text box.
		/// </summary>
		private void gridControl1_CurrentCellKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			GridCurrentCell CurrentCell=gridControl1.CurrentCell;
			int length=CurrentCell.Renderer.ControlText.Length;
			GridTextBoxControl tb=CurrentCell.Renderer.Control as GridTextBoxControl;
			if(CurrentCell.IsEditing)
				if(flag==0)
				{
					// A position of -1 means the caret stays put. Up sends the caret to the start
					// of the text and Down to its end; for "Some Value", Down puts it at 10.
					int position=-1;
					if(e.KeyCode==Keys.Up)
						position=0;
					else if(e.KeyCode==Keys.Down)
						position=CurrentCell.Renderer.ControlText.Length;
					else if(e.KeyCode==Keys.Right && Control.ModifierKeys==Keys.Control)
					{
						string strRight=CurrentCell.Renderer.ControlText.Substring(tb.SelectionStart,length-tb.SelectionStart);
						// The search starts past the caret, so a space right at it is skipped, and
						// with no space after the caret it goes to the end of the text.
						// Example: "ab cd" with caret at 1 finds the space at offset 1, so
						// position is 2.
						int space=strRight.IndexOf(" ",Math.Min(1,strRight.Length));
						position=space<0 ? length : space+tb.SelectionStart;
						e.Handled=true;
					}
					else if(e.KeyCode==Keys.Left && Control.ModifierKeys==Keys.Control)
					{
						// Example: with "ab cd" and the caret at 5, the last space is at 2, so the
						// caret lands at 2, just before that space.
						string strLeft=CurrentCell.Renderer.ControlText.Substring(0,tb.SelectionStart);
						// No space to the left puts the caret at the start of the text.
						position=Math.Max(0,strLeft.LastIndexOf(" "));
						e.Handled=true;
					}
					else if(e.KeyCode==Keys.Right && tb.SelectionStart>=length)
						e.Handled=true;
					else if(e.KeyCode==Keys.Left && tb.SelectionStart==0)
						e.Handled=true;
					if(position>-1 && tb!=null)
					{
						e.Handled=true;
						tb.SelectionLength=0;
						tb.SelectionStart=position;
					}
				}
				else if(flag==1 && CurrentCell.IsEditing)
					if(e.KeyCode==Keys.Left && gridControl1.CurrentCell.ColIndex>1)
						CurrentCell.MoveLeft();
					else if(e.KeyCode==Keys.Left && gridControl1.CurrentCell.ColIndex==1  && gridControl1.CurrentCell.RowIndex >1  && gridControl1.CurrentCell.RowIndex < gridControl1.RowCount)
					{
						if(tb!=null)
						{
							e.Handled=true;
							tb.SelectionLength=0;
							tb.SelectionStart=length;
						}
						gridControl1.CurrentCell.EndEdit();
					}
					else if(e.KeyCode==Keys.Up && gridControl1.CurrentCell.RowIndex==1 && gridControl1.CurrentCell.ColIndex==1)
					{
						if(tb!=null)
						{
							e.Handled=true;
							tb.SelectionLength=0;
							tb.SelectionStart=length;
						}
						gridControl1.CurrentCell.EndEdit();
					}
					else if(e.KeyCode==Keys.Right && gridControl1.CurrentCell.ColIndex==gridControl1.ColCount  && gridControl1.CurrentCell.RowIndex > 1 && gridControl1.CurrentCell.RowIndex < gridControl1.RowCount)
					{
						if(tb!=null)
						{
							e.Handled=true;
							tb.SelectionLength=0;
							tb.SelectionStart=0;
						}
						gridControl1.CurrentCell.EndEdit();
						
					}
					else if(e.KeyCode==Keys.Down && gridControl1.CurrentCell.RowIndex==gridControl1.RowCount && gridControl1.CurrentCell.ColIndex==1 )
					{
						if(tb!=null)
						{
							e.Handled=true;
							tb.SelectionLength=0;
							tb.SelectionStart=0;
						}
						gridControl1.CurrentCell.EndEdit();
					}
		}
		private void gridControl1_CurrentCellControlDoubleClick(object sender, System.Windows.Forms.ControlEventArgs e)
		{
			// A double-click in the editor switches the arrow keys to moving the caret until the
			// next cell move.
			flag=0;
		}
		private void gridControl1_CellDoubleClick(object sender, Syncfusion.Windows.Forms.Grid.GridCellClickEventArgs e)
		{
			// A double-click on the cell does the same.
			flag=0;
		}
		private void gridControl1_CurrentCellMoved(object sender, GridCurrentCellMovedEventArgs e)
		{
			// Each move, whether by key or by mouse, goes back to cell stepping and starts editing
			// the new cell. The key handler acts only while a cell is editing.
			flag=1;
			gridControl1.CurrentCell.BeginEdit();
		}
		private void gridControl1_CurrentCellMoving(object sender, GridCurrentCellMovingEventArgs e)
		{
			// The edit starts once the cell has moved, in gridControl1_CurrentCellMoved.
		}
	}
}
