// Stand-in for the grid library that Form1 uses (no registry serves it here): a small working grid
// with only the members Form1 calls. It keeps a current cell, moves and edits it, and paints itself.
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid
{
	/// <summary>
	/// A 13-row by 5-column grid, under a lettered header row and a numbered header column, splits
	/// the control's size evenly among all cells and frames the current cell. Keys from the grid or
	/// its edit box reach Key, which raises CurrentCellKeyDown and then moves on arrows or Enter
	/// unless the handler took the key or moved the cell. Left and Right stay in the box until the
	/// caret reaches its start or end. MoveTo ends any edit by storing the box text in the cell. A
	/// double-click opens the box over the cell with the caret after the text.
	/// </summary>
	public enum GridCellActivateAction { DblClickOnCell }
	public enum GridDirectionType { Down }
	public delegate void GridCurrentCellMovingEventHandler(object sender, GridCurrentCellMovingEventArgs e);
	public delegate void GridCurrentCellMovedEventHandler(object sender, GridCurrentCellMovedEventArgs e);
	public delegate void GridCellClickEventHandler(object sender, GridCellClickEventArgs e);
	public class GridCurrentCellMovingEventArgs : EventArgs {}
	public class GridCurrentCellMovedEventArgs : EventArgs {}
	public class GridCellClickEventArgs : EventArgs {}

	public class GridCell
	{
		public object CellValue;
	}

	public class GridTextBoxControl : TextBox
	{
		internal GridControl grid;
		protected override bool IsInputKey(Keys keyData) { return true; }
		protected override void OnKeyDown(KeyEventArgs e)
		{
			grid.Key(e);
			if(!e.Handled)
				base.OnKeyDown(e);
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// The second click of a double-click on a cell lands on the edit box its first click opened.
			if((DateTime.Now-grid.clickTime).TotalMilliseconds<SystemInformation.DoubleClickTime)
				grid.DoubleClickCell();
		}
		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			grid.ControlDoubleClick(this);
		}
	}

	public class GridCellRenderer
	{
		internal GridCurrentCell cell;
		public Control Control { get { return cell.box; } }
		public string ControlText { get { return cell.IsEditing ? cell.box.Text : Convert.ToString(cell.grid[cell.RowIndex,cell.ColIndex].CellValue); } }
	}

	public class GridCurrentCell
	{
		internal GridControl grid;
		internal GridTextBoxControl box=new GridTextBoxControl();
		public int RowIndex=1, ColIndex=1;
		public bool IsEditing;
		public GridCellRenderer Renderer=new GridCellRenderer();

		internal GridCurrentCell(GridControl grid)
		{
			this.grid=grid;
			box.grid=grid;
			box.Visible=false;
			Renderer.cell=this;
			grid.Controls.Add(box);
		}
		public void MoveLeft()
		{
			grid.MoveTo(RowIndex,ColIndex-1);
		}
		public void BeginEdit()
		{
			Rectangle cell=grid.CellBounds(RowIndex,ColIndex);
			box.Bounds=new Rectangle(cell.X+2,cell.Y+2,cell.Width-3,cell.Height-3);
			box.Text=Renderer.ControlText;
			box.SelectionStart=box.TextLength;
			IsEditing=true;
			box.Visible=true;
			box.Focus();
		}
		public void EndEdit()
		{
			if(!IsEditing)
				return;
			grid[RowIndex,ColIndex].CellValue=box.Text;
			IsEditing=false;
			grid.Focus();
			box.Visible=false;
		}
	}

	public class GridControl : Control, ISupportInitialize
	{
		GridCell[,] cells=new GridCell[14,6];
		GridCurrentCell currentCell;
		internal DateTime clickTime;

		public bool SmartSizeBox { get; set; }
		public bool ExcelLikeCurrentCell { get; set; }
		public bool ExcelLikeSelectionFrame { get; set; }
		public GridCellActivateAction ActivateCurrentCellBehavior { get; set; }
		public GridDirectionType EnterKeyBehavior { get; set; }
		public int RowCount { get { return cells.GetLength(0)-1; } }
		public int ColCount { get { return cells.GetLength(1)-1; } }
		public GridCurrentCell CurrentCell { get { return currentCell; } }

		public event ControlEventHandler CurrentCellControlDoubleClick;
		public event KeyEventHandler CurrentCellKeyDown;
		public event GridCurrentCellMovingEventHandler CurrentCellMoving;
		public event GridCurrentCellMovedEventHandler CurrentCellMoved;
		public event GridCellClickEventHandler CellDoubleClick;

		public GridControl()
		{
			for(int row=0; row<=RowCount; row++)
				for(int col=0; col<=ColCount; col++)
					cells[row,col]=new GridCell();
			currentCell=new GridCurrentCell(this);
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.Selectable | ControlStyles.ResizeRedraw,true);
			BackColor=Color.White;
		}

		public GridCell this[int row, int col]
		{
			get { return cells[row,col]; }
		}

		public void BeginInit() {}
		public void EndInit() {}

		// The cells share the control's whole size, the header row and column included.
		internal Rectangle CellBounds(int row, int col)
		{
			int width=Width/(ColCount+1), height=Height/(RowCount+1);
			return new Rectangle(col*width,row*height,width,height);
		}

		internal void MoveTo(int row, int col)
		{
			if(row<1 || col<1 || row>RowCount || col>ColCount || (row==currentCell.RowIndex && col==currentCell.ColIndex))
				return;
			if(CurrentCellMoving!=null)
				CurrentCellMoving(this,new GridCurrentCellMovingEventArgs());
			currentCell.EndEdit();
			currentCell.RowIndex=row;
			currentCell.ColIndex=col;
			Invalidate();
			if(CurrentCellMoved!=null)
				CurrentCellMoved(this,new GridCurrentCellMovedEventArgs());
		}

		// Every key in the grid or in the edit box: CurrentCellKeyDown first, then the grid's own move
		// unless the handler took the key or moved the cell itself.
		internal void Key(KeyEventArgs e)
		{
			int row=currentCell.RowIndex, col=currentCell.ColIndex;
			if(CurrentCellKeyDown!=null)
				CurrentCellKeyDown(this,e);
			if(row!=currentCell.RowIndex || col!=currentCell.ColIndex)
				e.Handled=true;
			if(e.Handled)
				return;
			TextBox box=currentCell.IsEditing ? currentCell.box : null;
			if(e.KeyCode==Keys.Up)
				row--;
			else if(e.KeyCode==Keys.Down || e.KeyCode==Keys.Enter)
				row++;
			else if(e.KeyCode==Keys.Left && (box==null || box.SelectionStart==0))
				col--;
			else if(e.KeyCode==Keys.Right && (box==null || box.SelectionStart>=box.TextLength))
				col++;
			else
				return;
			e.Handled=true;
			MoveTo(row,col);
		}

		internal void ControlDoubleClick(Control control)
		{
			if(CurrentCellControlDoubleClick!=null)
				CurrentCellControlDoubleClick(this,new ControlEventArgs(control));
		}

		protected override bool IsInputKey(Keys keyData) { return true; }

		protected override void OnKeyDown(KeyEventArgs e)
		{
			Key(e);
			base.OnKeyDown(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			int row=e.Y*(RowCount+1)/Height, col=e.X*(ColCount+1)/Width;
			if(e.Button!=MouseButtons.Left || row<1 || col<1 || row>RowCount || col>ColCount)
				return;
			MoveTo(row,col);
			if(e.Clicks==2)
				DoubleClickCell();
			clickTime=DateTime.Now;
		}

		internal void DoubleClickCell()
		{
			if(CellDoubleClick!=null)
				CellDoubleClick(this,new GridCellClickEventArgs());
			currentCell.BeginEdit();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g=e.Graphics;
			for(int row=0; row<=RowCount; row++)
				for(int col=0; col<=ColCount; col++)
				{
					string text=row==0 ? (col==0 ? "" : ((char)('A'+col-1)).ToString()) : col==0 ? row.ToString() : Convert.ToString(cells[row,col].CellValue);
					Rectangle cell=CellBounds(row,col);
					if(row==0 || col==0)
						g.FillRectangle(SystemBrushes.Control,cell);
					g.DrawRectangle(Pens.Gray,cell);
					TextRenderer.DrawText(g,text,Font,cell,ForeColor,TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
				}
			using(Pen frame=new Pen(Color.Black,ExcelLikeCurrentCell || ExcelLikeSelectionFrame ? 3 : 1))
				g.DrawRectangle(frame,CellBounds(currentCell.RowIndex,currentCell.ColIndex));
		}
	}
}
