/*
 * Runs Form1's Main on its own STA thread and waits for the form to show. Each test then clicks
 * and types through xdotool and reads the grid back on the UI thread through form.Invoke. Every
 * test starts with a click on cell 1,1 and ends by closing the form.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ExcelLikeArrowmoving;
using Syncfusion.Windows.Forms.Grid;
using Xunit;

// Runs Form1 as its Main does, under a display, and drives it with xdotool's real clicks and keys.
public class FormTests : IDisposable
{
	Form1 form;
	GridControl grid;

	public FormTests()
	{
		// Main is found by reflection as a non-public static method, on a thread in the STA
		// apartment that WinForms needs.
		Thread ui=new Thread(delegate() { typeof(Form1).GetMethod("Main",BindingFlags.NonPublic | BindingFlags.Static).Invoke(null,null); });
		ui.SetApartmentState(ApartmentState.STA);
		ui.Start();
		while(form==null || !form.IsHandleCreated || !form.Visible)
		{
			Thread.Sleep(100);
			if(Application.OpenForms.Count>0)
				form=(Form1)Application.OpenForms[0];
		}
		Thread.Sleep(500);
		grid=(GridControl)form.Controls[0];
		Click(1,1,1);
	}

	public void Dispose()
	{
		form.Invoke((MethodInvoker)form.Close);
	}

	T On<T>(Func<T> read)
	{
		// The grid belongs to the UI thread, so every read is marshalled there.
		return (T)form.Invoke(read);
	}

	void Xdotool(string args)
	{
		Process.Start("xdotool",args).WaitForExit();
		// The pause lets the UI thread handle the sent input before the next read.
		Thread.Sleep(200);
	}

	void Click(int row, int col, int clicks)
	{
		// Aims at a cell's centre with the grid's even split: with Width 600 and ColCount 5, col 1
		// gives 3*600/6/2 = 150, midway in 100..200.
		Point p=On(delegate() { return grid.PointToScreen(new Point((2*col+1)*grid.Width/(grid.ColCount+1)/2,(2*row+1)*grid.Height/(grid.RowCount+1)/2)); });
		Xdotool("mousemove "+p.X+" "+p.Y+" click --repeat "+clicks+" 1");
	}

	// Presses the keys, then tells where the current cell is, whether it edits, and its caret.
	string Keys(string keys)
	{
		Xdotool("key "+keys);
		// Gives for example "2,2 editing 10" with the box's SelectionStart, or just "2,2" when no
		// edit is open.
		return On(delegate() { GridCurrentCell cell=grid.CurrentCell; return cell.RowIndex+","+cell.ColIndex+(cell.IsEditing ? " editing "+((TextBox)cell.Renderer.Control).SelectionStart : ""); });
	}

	string Value(int row, int col)
	{
		return On(delegate() { return Convert.ToString(grid[row,col].CellValue); });
	}

	[Fact]
	public void StartShowsTheThreeValues()
	{
		for(int row=1; row<=grid.RowCount; row++)
			for(int col=1; col<=grid.ColCount; col++)
				Assert.Equal(row==col && row<=3 ? "Some Value" : "",Value(row,col));
	}

	[Fact]
	public void ArrowsAndEnterMoveFromCellToCellInEditMode()
	{
		Assert.Equal("1,2 editing 0",Keys("Right"));
		// A caret of 10 is the end of "Some Value", ten characters long.
		Assert.Equal("2,2 editing 10",Keys("Down"));
		Assert.Equal("2,3 editing 0",Keys("Right"));
		Assert.Equal("2,2 editing 10",Keys("Left"));
		Assert.Equal("2,1 editing 0",Keys("Left"));
		Xdotool("type xy");
		Assert.Equal("3,1 editing 0",Keys("Return"));
		Assert.Equal("xy",Value(2,1));
		Assert.Equal("2,1 editing 2",Keys("Up"));
	}

	[Fact]
	public void FormEdgesEndTheEditAndKeepTheCell()
	{
		Assert.Equal("2,1 editing 0",Keys("Down"));
		Assert.Equal("2,1",Keys("Left"));
		Assert.Equal("1,1 editing 10",Keys("Up"));
		Assert.Equal("1,1",Keys("Up"));
		Click(2,grid.ColCount,1);
		Assert.Equal("2,"+grid.ColCount,Keys("Right"));
		Click(grid.RowCount,1,1);
		Assert.Equal(grid.RowCount+",1",Keys("Down"));
	}

	[Fact]
	public void DoubleClickGivesCaretModeUntilTheNextMove()
	{
		Click(2,2,2);
		Assert.Equal("2,2 editing 0",Keys("Up"));
		Assert.Equal("2,2 editing 4",Keys("ctrl+Right"));
		Assert.Equal("2,2 editing 10",Keys("ctrl+Right"));
		Assert.Equal("2,2 editing 9",Keys("Left"));
		Assert.Equal("2,2 editing 10",Keys("ctrl+Right"));
		Assert.Equal("2,2 editing 10",Keys("Right"));
		Assert.Equal("2,2 editing 4",Keys("ctrl+Left"));
		Assert.Equal("2,2 editing 0",Keys("ctrl+Left"));
		Assert.Equal("2,2 editing 0",Keys("Left"));
		Assert.Equal("2,2 editing 10",Keys("Down"));
		Click(3,3,1);
		Assert.Equal("3,4 editing 0",Keys("Right"));
		// A click on the open edit box within the double-click time of the last grid click counts
		// as a double-click, so this waits before clicking again.
		Thread.Sleep(500);
		Click(3,4,2);
		Assert.Equal("3,4 editing 0",Keys("Up"));
	}
}
