/*
 * Binds grid cell data to reused view holders and works out how wide each column should be. The
 * Calculate methods inflate spare copies of the cell layouts to read icon sizes, margins, padding
 * and text paint. They fill the shared mMaxColumnWidth map, keyed by column name, and may widen
 * each column's Width. PopulateGridRowCell later reads that map to size every cell container.
 * CalculateColumnHeaderWidth overwrites every column.Width with the width of its header text, so
 * any widening done by the content passes is lost if it runs after them.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;

using VELSANIA.UI.Common.Controls.GridView;

namespace VELSANIA.UI.Common.Controls.GridView
{
	public class GridAdapter : BaseGridAdapter<GridCellViewHolder>
	{
		public GridAdapter(Context context) : base(context) { }

		/// <summary>
		/// Row-header (entity) cells use the entity cell layout, and key-value cells use the plain
		/// cell layout.
		/// </summary>
		protected override int GetRowHeaderLayoutRes()
		{
			return Resource.Layout.grid_entity_cell;
		}

		protected override int GetRowKeyValuesLayoutRes()
		{
			return Resource.Layout.grid_cell;
		}

		/// <summary>
		/// A holder may still show an earlier row, so every visual property is set in both
		/// branches: width, visibility, icons, typeface, click listener, colour and underline.
		/// Otherwise leftover state would show through.
		/// </summary>
		protected override void PopulateGridRowCell(int position, GridCellViewHolder cellViewHolder, GridColumnData col, GridRowData rowData, GridCellData cellData)
		{
			if (col.IsEntity)
			{
				// This needs an entry for col.Name in mMaxColumnWidth, filled by a width pass;
				// without one the dictionary lookup throws.
				cellViewHolder.CellContainer.LayoutParameters.Width = mMaxColumnWidth[col.Name].Total;
			}
			else
			{
				cellViewHolder.CellContainer.LayoutParameters.Width = mMaxColumnWidth[col.Name].Total;
			}
			cellViewHolder.CellContainer.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;

			// Empty text hides the TextView. This matches the measuring pass, which adds no text
			// width or margins for empty text.
			cellViewHolder.CellText.Visibility = (cellData.Text.Length > 0) ? ViewStates.Visible : ViewStates.Gone;

			// An icon shows only when both ShowIcon and the cell's flag are set. This is the same
			// test the width passes use.
			if (ShowIcon && cellData.HasIcon1)
			{
				cellViewHolder.CellImage1.SetImageResource(cellData.Icon1);
				cellViewHolder.CellImage1.Visibility = ViewStates.Visible;
			}
			else
			{
				cellViewHolder.CellImage1.Visibility = ViewStates.Gone;
			}
			if (ShowIcon && cellData.HasIcon2)
			{
				cellViewHolder.CellImage2.SetImageResource(cellData.Icon2);
				cellViewHolder.CellImage2.Visibility = ViewStates.Visible;
			}
			else
			{
				cellViewHolder.CellImage2.Visibility = ViewStates.Gone;
			}

			// Active cells are drawn bold italic on the current typeface. Every other status
			// resets to the default normal typeface, so a reused view loses an earlier bold style.
			switch (cellData.Status)
			{
				case VELSANIA.Core.ResourcesData.Model.KeyValueStatus.Active:
					cellViewHolder.CellText.SetTypeface(cellViewHolder.CellText.Typeface, TypefaceStyle.BoldItalic);
					break;
				default:
					cellViewHolder.CellText.SetTypeface(Typeface.Default, TypefaceStyle.Normal);
					break;
			}

			// A tappable cell gets a listener that carries the position, row id and cell data,
			// plus a clickable colour list and an underline. The else branch clears all of these.
			if (cellData.EnableTap)
			{
				cellViewHolder.CellContainer.SetOnClickListener(new CellClickListener<GridCellViewHolder>(this, position, rowData.Id, cellData));
				cellViewHolder.CellContainer.Clickable = cellViewHolder.CellContainer.Focusable =
				true;
				cellViewHolder.CellText.SetTextColor(Android.Support.V4.Content.ContextCompat.GetColorStateList(cellViewHolder.CellContainer.Context, Resource.Drawable.grid_cell_clickable_textview_colors));
				// The underline bit is ORed in here and masked out with AND NOT below, so other
				// paint flags are kept.
				cellViewHolder.CellText.PaintFlags = cellViewHolder.CellText.PaintFlags | PaintFlags.UnderlineText;
			}
			else
			{
				cellViewHolder.CellContainer.SetOnClickListener(null);
				cellViewHolder.CellContainer.Clickable = cellViewHolder.CellContainer.Focusable =
				false;
				cellViewHolder.CellText.SetTextColor(Android.Support.V4.Content.ContextCompat.GetColorStateList(cellViewHolder.CellContainer.Context, Resource.Drawable.grid_cell_textview_colors));
				cellViewHolder.CellText.PaintFlags = cellViewHolder.CellText.PaintFlags & ~PaintFlags.UnderlineText;
			}
			cellViewHolder.CellText.Text = cellData.Text;
			// A middle ellipsis keeps both ends readable when entity text was capped at 30% of the
			// screen width during measuring.
			cellViewHolder.CellText.Ellipsize = TextUtils.TruncateAt.Middle;
		}

		/// <summary>
		/// The cellLayout passed in must be the layout that matches the column kind. Entity columns
		/// read the entity-name text view and other columns the content text view, while both use
		/// the same icon ids.
		/// </summary>
		protected override GridCellViewHolder CreateGridCellViewHolder(ViewGroup cellLayout, GridColumnData columnData)
		{
			if (columnData.IsEntity)
			{
				return new GridCellViewHolder()
				{
					CellContainer = cellLayout,
					CellText = cellLayout.FindViewById<TextView>(Resource.Id.GridCell_Txt_EntityName),
					CellImage1 = cellLayout.FindViewById<ImageView>(Resource.Id.GridCell_Img1),
					CellImage2 = cellLayout.FindViewById<ImageView>(Resource.Id.GridCell_Img2)
				};
			}
			else
			{
				return new GridCellViewHolder()
				{
					CellContainer = cellLayout,
					CellText = cellLayout.FindViewById<TextView>(Resource.Id.GridCell_Txt_Content),
					CellImage1 = cellLayout.FindViewById<ImageView>(Resource.Id.GridCell_Img1),
					CellImage2 = cellLayout.FindViewById<ImageView>(Resource.Id.GridCell_Img2)
				};
			}
		}

		/// <summary>
		/// Measures every cell of every row and keeps, for each column, the width breakdown of its
		/// widest cell. The column.Width already set counts as a floor.
		/// </summary>
		protected override void CalculateColumnWidth(GridDataSet data)
		{
			// The layout is inflated without a parent and never attached. It is used only to read
			// layout params, padding and text paint. The LinearLayout.LayoutParams casts need the
			// icon and text views to sit directly inside a LinearLayout.
			View layout = mInflater.Inflate(Resource.Layout.grid_cell, null);
			TextView cellText = layout.FindViewById<TextView>(Resource.Id.GridCell_Txt_Content);
			ImageView cellImage1 = layout.FindViewById<ImageView>(Resource.Id.GridCell_Img1);
			ImageView cellImage2 = layout.FindViewById<ImageView>(Resource.Id.GridCell_Img2);

			// The window manager is needed only to read the display width for the entity text cap.
			var wm = mContext.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();
			var met = new DisplayMetrics();

			int rowPaddingWidth = 0;

			data.IterateRows(row =>
			{
				foreach (var column in data.Columns.Values)
				{
					GridCellData cell;
					// A row with no cell for a column is skipped rather than counted as zero
					// width.
					if (row.Cells.TryGetValue(column.Key, out cell))
					{
						int imageWidth = 0;
						int imageMarginWidth = 0;
						int textWidth = 0;
						int textMarginWidth = 0;

						if (ShowIcon && cell.HasIcon1)
						{
							imageWidth += cellImage1.LayoutParameters.Width;
							imageMarginWidth += ((LinearLayout.LayoutParams)cellImage1.LayoutParameters).RightMargin + ((LinearLayout.LayoutParams)cellImage1.LayoutParameters).LeftMargin;
						}
						if (ShowIcon && cell.HasIcon2)
						{
							imageWidth += cellImage2.LayoutParameters.Width;
							imageMarginWidth += ((LinearLayout.LayoutParams)cellImage2.LayoutParameters).RightMargin + ((LinearLayout.LayoutParams)cellImage2.LayoutParameters).LeftMargin;
						}

						if (cell.Text.Length > 0)
						{
							// MeasureText returns a float; adding 0.5 before the cast rounds to
							// the nearest pixel, so 57.6 becomes 58.
							textWidth = (int)(cellText.Paint.MeasureText(cell.Text) + 0.5f);
							// Text margins plus the padding of both the text view and the
							// container count only when there is text, so an icon-only cell
							// measures as its icons alone.
							textMarginWidth = ((LinearLayout.LayoutParams)cellText.LayoutParameters).RightMargin + ((LinearLayout.LayoutParams)cellText.LayoutParameters).LeftMargin +
								cellText.PaddingLeft + cellText.PaddingRight + layout.PaddingLeft + layout.PaddingRight;
							if (column.IsEntity)
							{
								wm.DefaultDisplay.GetMetrics(met);
								// Entity text is capped at 30% of the display width. On a display
								// 1080 px wide the cap is 324, so 400 px of text counts as 324.
								float maxWidth = met.WidthPixels * 0.3f;
								if (textWidth > maxWidth)
								{
									textWidth = (int)maxWidth;
								}
							}
							textWidth += rowPaddingWidth;
						}

						// For example, two icons of 24 px with 4 px margins on each side give 48 +
						// 16. Adding text of 100 with 20 of margin and padding gives a width of
						// 184.
						int width = imageWidth + imageMarginWidth + textWidth + textMarginWidth;

						BaseGridAdapter<GridCellViewHolder>.CellWidth maxCellWidth;
						// A missing entry reads as 0. The ContainsKey test below still creates an
						// entry for a column whose first cell measures 0.
						var maxColumnWidth = mMaxColumnWidth.TryGetValue(column.Name, out maxCellWidth) ? maxCellWidth.Total : 0;
						// The whole entry is replaced, so the stored breakdown is always the one
						// from the widest cell.
						if (width > maxColumnWidth || !mMaxColumnWidth.ContainsKey(column.Name))
						{
							mMaxColumnWidth[column.Name] = new BaseGridAdapter<GridCellViewHolder>.CellWidth() { Image = imageWidth, ImageMargin = imageMarginWidth, Text = textWidth, TextMargin = textMarginWidth };
							maxColumnWidth = mMaxColumnWidth[column.Name].Total;
						}

						// A wider header stretches the stored breakdown to the header width
						// through FitLength. Wider content raises the header width instead: with a
						// header of 120 and content of 184, column.Width becomes 184. Equal widths
						// leave both unchanged.
						if (column.Width > maxColumnWidth)
						{
							//Width is fixed to column header width
							mMaxColumnWidth[column.Name].FitLength(column.Width);
						}
						else if (column.Width < maxColumnWidth)
						{
							//Column header width is adjusted to content width
							column.Width = maxColumnWidth;
						}
					}
				}
			});

			// Columns with no cells in any row still get an entry the width of their header, so
			// the lookup in PopulateGridRowCell finds them.
			foreach (var column in data.Columns.Values)
			{
				if (!mMaxColumnWidth.ContainsKey(column.Name))
				{
					mMaxColumnWidth[column.Name] = new BaseGridAdapter<GridCellViewHolder>.CellWidth() { Text = column.Width };
				}
			}
		}

		/// <summary>
		/// Sets each column.Width to container padding + text margins + text padding + the rounded
		/// width of the display name. Any earlier value is overwritten.
		/// </summary>
		protected override void CalculateColumnHeaderWidth(GridDataSet data)
		{
			View layout = mInflater.Inflate(Resource.Layout.grid_header_cell, null);
			TextView cellText = layout.FindViewById<TextView>(Resource.Id.GridHeader_Txt_Content);

			foreach (var column in data.Columns.Values)
			{
				int textWidth = (int)(cellText.Paint.MeasureText(column.DisplayName) + 0.5f);

				column.Width = layout.PaddingLeft + layout.PaddingRight +
					((LinearLayout.LayoutParams)cellText.LayoutParameters).LeftMargin + ((LinearLayout.LayoutParams)cellText.LayoutParameters).RightMargin +
					cellText.PaddingLeft + cellText.PaddingRight +
					textWidth;
			}
		}

		/// <summary>
		/// Uses the same measuring as CalculateColumnWidth but reads from the entity cell layout.
		/// The 30% cap applies to every column that has a cell, not just entity columns. Columns
		/// without cells get no entry here.
		/// </summary>
		protected override void CalculateRowHeaderColumnWidth(GridDataSet data)
		{
			View entityLayout = mInflater.Inflate(Resource.Layout.grid_entity_cell, null);
			TextView entityText = entityLayout.FindViewById<TextView>(Resource.Id.GridCell_Txt_EntityName);
			ImageView entityImage1 = entityLayout.FindViewById<ImageView>(Resource.Id.GridCell_Img1);
			ImageView entityImage2 = entityLayout.FindViewById<ImageView>(Resource.Id.GridCell_Img2);

			var wm = mContext.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();
			var met = new DisplayMetrics();

			int rowPaddingWidth = 0;
			data.IterateRows(row =>
			{
				foreach (var column in data.Columns.Values)
				{
					GridCellData cell;
					if (row.Cells.TryGetValue(column.Key, out cell))
					{
						int imageWidth = 0;
						int imageMarginWidth = 0;
						int textWidth = 0;
						int textMarginWidth = 0;

						if (ShowIcon && cell.HasIcon1)
						{
							imageWidth += entityImage1.LayoutParameters.Width;
							imageMarginWidth += ((LinearLayout.LayoutParams)entityImage1.LayoutParameters).RightMargin + ((LinearLayout.LayoutParams)entityImage1.LayoutParameters).LeftMargin;
						}
						if (ShowIcon && cell.HasIcon2)
						{
							imageWidth += entityImage2.LayoutParameters.Width;
							imageMarginWidth += ((LinearLayout.LayoutParams)entityImage2.LayoutParameters).RightMargin + ((LinearLayout.LayoutParams)entityImage2.LayoutParameters).LeftMargin;
						}

						if (cell.Text.Length > 0)
						{
							textWidth = (int)(entityText.Paint.MeasureText(cell.Text) + 0.5f);
							textMarginWidth = ((LinearLayout.LayoutParams)entityText.LayoutParameters).RightMargin + ((LinearLayout.LayoutParams)entityText.LayoutParameters).LeftMargin +
								entityText.PaddingLeft + entityText.PaddingRight + entityLayout.PaddingLeft + entityLayout.PaddingRight;
							// The display metrics are read again for every non-empty cell, so the
							// cap follows the current display width.
							wm.DefaultDisplay.GetMetrics(met);
							float maxWidth = met.WidthPixels * 0.3f;
							if (textWidth > maxWidth)
							{
								textWidth = (int)maxWidth;
							}
							textWidth += rowPaddingWidth;
						}

						int width = imageWidth + imageMarginWidth + textWidth + textMarginWidth;

						BaseGridAdapter<GridCellViewHolder>.CellWidth maxCellWidth;
						var maxColumnWidth = mMaxColumnWidth.TryGetValue(column.Name, out maxCellWidth) ? maxCellWidth.Total : 0;
						if (width > maxColumnWidth || !mMaxColumnWidth.ContainsKey(column.Name))
						{
							mMaxColumnWidth[column.Name] = new BaseGridAdapter<GridCellViewHolder>.CellWidth() { Image = imageWidth, ImageMargin = imageMarginWidth, Text = textWidth, TextMargin = textMarginWidth };
							maxColumnWidth = mMaxColumnWidth[column.Name].Total;
						}

						if (column.Width > maxColumnWidth)
						{
							//Width is fixed to column header width
							mMaxColumnWidth[column.Name].FitLength(column.Width);
						}
						else if (column.Width < maxColumnWidth)
						{
							//Column header width is adjusted to content width
							column.Width = maxColumnWidth;
						}
					}
				}
			});
		}
	}
}
