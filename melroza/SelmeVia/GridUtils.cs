/*
 * Saves the layout of a C1FlexGrid to a ConfigurationFileXml and restores it. Each value lives
 * under a path of the form section\gridName\Columns\columnName or section\gridName\Rows\Row plus
 * index, with the key Width, Order or Height. Save and Load methods form matching pairs, and each
 * returns at once for a null grid. The loaders fall back to the grid's current value when a key is
 * missing, so settings that were never saved leave the grid unchanged. Column settings follow the
 * column name, while row heights follow the row position.
 */
using System;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace SelmeVia
{
  /// <summary>
  /// Helper class dealing with all kinds of stuff of a grid
  /// </summary>
  public class GridUtils
  {
    #region Persistence

    /// <summary>
    /// Saves grid column widths
    /// </summary>
    /// <param name="config">configuration handler</param>
    /// <param name="section">section name</param>
    /// <param name="grid">the grid</param>
    public static void SaveGridColWidths(ConfigurationFileXml config, string section, C1FlexGrid grid)
    {
      if (grid == null) return;
      for (int i = 0; i < grid.Cols.Count; i++)
      {
        // A width of -1 is not saved, so loading later leaves that column at its current width.
        if (grid.Cols[i].Width != -1)
        {
          config.SetValue(section + @"\" + grid.Name + @"\" + csColumns + @"\" + grid.Cols[i].Name, ckWidth, grid.Cols[i].Width);
        }
      }
    }

    /// <summary>
    /// Saves grid column order
    /// </summary>
    /// <param name="config">configuration handler</param>
    /// <param name="section">section name</param>
    /// <param name="grid">the grid</param>
    public static void SaveGridColOrder(ConfigurationFileXml config, string section, C1FlexGrid grid)
    {
      if (grid == null) return;
      for (int i = 0; i < grid.Cols.Count; i++)
      {
        // The index at save time becomes the position restored by LoadGridColOrder.
        config.SetValue(section + @"\" + grid.Name + @"\" + csColumns + @"\" + grid.Cols[i].Name, ckOrder, grid.Cols[i].Index);
      }
    }

    /// <summary>
    /// Saves grid row heights
    /// </summary>
    /// <param name="config">configuration handler</param>
    /// <param name="section">section name</param>
    /// <param name="grid">the grid</param>
    public static void SaveGridRowHeights(ConfigurationFileXml config, string section, C1FlexGrid grid)
    {
      if (grid == null) return;
      for (int i = 0; i < grid.Rows.Count; i++)
      {
        if (grid.Rows[i].Height != -1)
        {
          // The key uses the row position, so a saved height goes to whatever row sits at that
          // position on load.
          config.SetValue(section + @"\" + grid.Name + @"\" + csRows + @"\" + csRow + i, ckHeight, grid.Rows[i].Height);
        }
      }
    }

    /// <summary>
    /// Loads grid column widths
    /// </summary>
    /// <param name="config">configuration handler</param>
    /// <param name="section">section name</param>
    /// <param name="grid">the grid</param>
    public static void LoadGridColWidths(ConfigurationFileXml config, string section, C1FlexGrid grid)
    {
      if (grid == null) return;
      for (int i = 0; i < grid.Cols.Count; i++)
      {
        grid.Cols[i].Width = (int)config.GetValue(
          section + @"\" + grid.Name + @"\" + csColumns + @"\" + grid.Cols[i].Name, ckWidth, typeof(int), grid.Cols[i].Width);
      }
    }

    /// <summary>
    /// Loads grid column order
    /// </summary>
    /// <param name="config">configuration handler</param>
    /// <param name="section">section name</param>
    /// <param name="grid">the grid</param>
    public static void LoadGridColOrder(ConfigurationFileXml config, string section, C1FlexGrid grid)
    {
      if (grid == null) return;
      for (int i = 0; i < grid.Cols.Count; i++)
      {
        // UserData temporarily holds each column's wanted position, replacing anything stored
        // there before.
        grid.Cols[i].UserData = (int)config.GetValue(
          section + @"\" + grid.Name + @"\" + csColumns + @"\" + grid.Cols[i].Name, ckOrder, typeof(int), grid.Cols[i].Index);
      }
      // Selection sort over the non-fixed columns. Each pass moves the column with the smallest
      // wanted position into place i, and fixed columns are never moved.
      for (int i = grid.Cols.Fixed; i < grid.Cols.Count; i++)
      {
        int min = (int)grid.Cols[i].UserData;
        int minIdx = i;
        for (int j = i+1; j < grid.Cols.Count; j++)
        {
          // Strict less-than means that, of two columns with equal wanted positions, the one
          // further left wins.
          if ((int)grid.Cols[j].UserData < min)
          {
            min = (int)grid.Cols[j].UserData;
            minIdx = j;
          }
        }
        if (minIdx != i)
        {
          // Move shifts the columns in between, and their UserData travels with them. With wanted
          // positions 3, 1, 2 after one fixed column: i=1 moves the column with 1 to position 1,
          // giving 1, 3, 2; i=2 moves the column with 2, giving 1, 2, 3.
          grid.Cols.Move(minIdx, i);
        }
      }
    }

    /// <summary>
    /// Loads grid row heights
    /// </summary>
    /// <param name="config">configuration handler</param>
    /// <param name="section">section name</param>
    /// <param name="grid">the grid</param>
    public static void LoadGridRowHeights(ConfigurationFileXml config, string section, C1FlexGrid grid)
    {
      if (grid == null) return;
      for (int i = 0; i < grid.Rows.Count; i++)
      {
        grid.Rows[i].Height = (int)config.GetValue(
          section + @"\" + grid.Name + @"\" + csRows + @"\" + csRow + i, ckHeight, typeof(int), grid.Rows[i].Height);
      }
    }
    #endregion

    #region member variables

    private static string csColumns = "Columns";
    private static string csRows = "Rows";
    private static string csRow = "Row";

    private static string ckWidth = "Width";
    private static string ckOrder = "Order";
    private static string ckHeight = "Height";
    #endregion
  }
}
