/*
 * Describes a rectangular table by position, size, row and column counts and border settings, and
 * draws it into the parent form's PDF document. The constructor resets every field through init;
 * create then builds the table on the document's current page, styles each cell and activates it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Amyuni.PDFCreator;

namespace BubbleExpert
{
	public class Table
	{
		ChildForm parent;
		public string name = "";
		public double x;
		public double y;
		public double width;
		public double height;
		public uint rows = 1;
		public uint cols = 1;
		public int borderWidth = 1;
		public uint borderColor;

		public Table(ChildForm prnt)
		{
			parent = prnt;
			init();
		}

		public void init()
		{
			name = "";
			x = 0.0;
			y = 0.0;
			width = 0.0;
			height = 0.0;
			rows = 1;
			cols = 1;
			borderWidth = 1;
			borderColor = 0x000000;
		}

		public void create()
		{
			IacDocument doc = parent.pdfCreator.Document;
			IacPage page = doc.GetPage(parent.pdfCreator.Document.PageNumber);
			IacObject table = page.CreateObject(IacObjectType.acObjectTypeTable, name);

			// A borderWidth outside 0 to 4 matches no case, so the BorderWidth attribute is left
			// unset.
			switch (borderWidth)
			{
				case 0:
					table.Attribute("BorderWidth").Value = IacBorderWidth.acBorderWidthNone;
					break;
				case 1:
					table.Attribute("BorderWidth").Value = IacBorderWidth.acBorderWidthSimple;
					break;
				case 2:
					table.Attribute("BorderWidth").Value = IacBorderWidth.acBorderWidthDouble;
					break;
				case 3:
					table.Attribute("BorderWidth").Value = IacBorderWidth.acBorderWidthTriple;
					break;
				case 4:
					table.Attribute("BorderWidth").Value = IacBorderWidth.acBorderWidthQuadruple;
					break;
			}

			table.Attribute("BorderColor").Value = parent.UintToABGR(borderColor);
			table.Attribute("Left").Value = x;
			// Right and Bottom are offsets from the given corner, so x = 10 with width = 50 gives
			// Right = 60.
			table.Attribute("Right").Value = x + width;
			table.Attribute("Top").Value = y;
			table.Attribute("Bottom").Value = y + height;
			table.Attribute("Columns").Value = cols;
			table.Attribute("Rows").Value = rows;

			for (int r = 0; r < rows; r++)
			{
				for (int c = 0; c < cols; c++)
				{
					// Cells are found by name after Rows and Columns are set; for table T1, r = 0
					// and c = 1 this finds T1.Cells[0,1] and labels it [0,1].
					IacObject cell = doc.ObjectByName(name + ".Cells[" + r + "," + c + "]");
					cell.AttributeByName("HorzBorders").Value = 3;
					cell.AttributeByName("VertBorders").Value = 3;
					cell.AttributeByName("BorderWidth").Value = 1;
					cell.AttributeByName("Font").Value = "Arial,8";
					cell.AttributeByName("HorzAlign").Value = 2;
					cell.AttributeByName("Text").Value = "[" + r + "," + c + "]";
				}
			}

			table.Activate();
		}

	}
}
