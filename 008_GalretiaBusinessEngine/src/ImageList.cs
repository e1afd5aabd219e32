/*
 * Arranges a list of images into rows across a sheet of given width by writing each item's OffsetX
 * and OffsetY. DoLayout first orders the items tallest first, and wider first on equal height. It
 * then runs the greedy pass, which rebuilds the list in placement order and fills each row's
 * leftover space with the first remaining item that fits. DoLayoutSimple instead places items in
 * their current order and wraps to a new row whenever the next item would overrun the width.
 */
using System;
using System.Collections.Generic;

namespace Galretia.BusinessEngine
{
  /// <summary>
  /// List of images - for layout
  /// </summary>
  public class ImageList : List<Galretia.BusinessEngine.ImageListItem>
  {
    /// <summary>
    /// Wraps the file name in a new ImageListItem and appends it; this overloads the inherited
    /// Add(ImageListItem) rather than replacing it.
    /// </summary>
    public void Add(string filename)
    {
      base.Add(new ImageListItem(filename));
    }

    public void DoLayout(int paperWidth, int minSpacing)
    {
      // Because of this sort, at each gap the greedy pass tries the tallest remaining item first,
      // then the widest among equal heights.
      SortHeightThenWidth();
      DoLayoutGreedy(paperWidth, minSpacing);
    }

    public void DoLayoutSimple(int paperWidth, int minSpacing)
    {
      int curOffsetX = 0;
      int curOffsetY = 0;
      int curLineMaxHeight = 0;

      foreach (ImageListItem curItem in this)
      {
        // An item wider than the paper ends the layout, and it and every later item are left
        // unplaced.
        if (curItem.Width > paperWidth) return;

        if (curOffsetX + curItem.Width > paperWidth)
        {
          curOffsetX = 0;
          curOffsetY += curLineMaxHeight + minSpacing;
          curLineMaxHeight = 0;
        }

        curItem.OffsetX = curOffsetX;
        curItem.OffsetY = curOffsetY;

        curLineMaxHeight = Math.Max(curLineMaxHeight, curItem.Height);
        curOffsetX += curItem.Width + minSpacing;
      }
    }

    public void DoLayoutGreedy(int paperWidth, int minSpacing)
    {
      List<ImageListItem> copyList = new List<ImageListItem>(this);
      this.Clear();

      int curOffsetX = 0;
      int curOffsetY = 0;
      int curLineMaxHeight = 0;

      while (copyList.Count > 0)
      {
        int fittedIndex = -1;
        //Attempts to fit the images to the paper size starting from the biggest one.
        for (int i = 0; i < copyList.Count; i++)
        {
          // Example with paperWidth 100, minSpacing 10 and widths 60, 50, 30: 60 goes at x 0 and
          // the next x is 70. Then 50 fails (70 + 50 = 120), but 30 fits at x 70 since 100 <= 100,
          // and the next x is 110. After that nothing fits, so 50 starts a new row at x 0.
          if (curOffsetX + copyList[i].Width <= paperWidth)
          {
            fittedIndex = i;
            break;
          }
        }

        if (fittedIndex < 0)
        {
          // An image wider than the paper can never be placed, so layout stops and it and every
          // later image are appended unplaced, keeping their old offsets.
          if (copyList[0].Width > paperWidth)
          {
            this.AddRange(copyList);
            return;
          }
          fittedIndex = 0;
          curOffsetX = 0;
          curOffsetY += curLineMaxHeight + minSpacing;
          curLineMaxHeight = 0;
        }

        copyList[fittedIndex].OffsetX = curOffsetX;
        copyList[fittedIndex].OffsetY = curOffsetY;

        curLineMaxHeight = Math.Max(curLineMaxHeight, copyList[fittedIndex].Height);
        curOffsetX += copyList[fittedIndex].Width + minSpacing;

        this.Add(copyList[fittedIndex]);
        copyList.RemoveAt(fittedIndex);
      }
    }

    /// <summary>
    /// Exchange sort: after pass i, slot i holds the tallest remaining item, and the widest one
    /// among equal heights. For example, (h2 w1, h5 w3, h5 w7) becomes (h5 w7, h5 w3, h2 w1).
    /// </summary>
    private void SortHeightThenWidth()
    {
      for (int i = 0; i < this.Count; i++)
      {
        for (int j = i + 1; j < this.Count; j++)
        {
          if (this[j].Height > this[i].Height ||
             (this[j].Height == this[i].Height && this[j].Width > this[i].Width))
          {
            Swap(i, j);
          }
        }
      }
    }

    private void Swap(int i1, int i2)
    {
      Galretia.BusinessEngine.ImageListItem temp = this[i1];
      this[i1] = this[i2];
      this[i2] = temp;
    }
  }
}
