/*
 * A ListBox that draws each entry itself, showing an image from an assigned ImageList to the left
 * of its text. Items of type IconListBoxItem carry the text and an image index, where -1 means no
 * image. Any other item, or a failed draw, falls back to plain text from ToString, or to the
 * control's Text when there is no item. The ImageList must be assigned before items are drawn,
 * since OnDrawItem reads its image size first.
 */
using System.Windows.Forms;
using System.Drawing;
using System;

namespace RaServerSecurity
{
    //-----------------------------------------------------------------
    public class IconListBoxItem
    {
        private string _myText;
        private int _myImageIndex;

        public string Text
        {
            get
            {
                return _myText;
            }
            set
            {
                _myText = value;
            }
        }

        public int ImageIndex
        {
            get
            {
                return _myImageIndex;
            }
            set
            {
                _myImageIndex = value;
            }
        }

        /// <summary>
        /// Index -1 marks an item drawn without an image; the shorter constructors chain here with
        /// that value.
        /// </summary>
        public IconListBoxItem(string text, int index)
        {
            _myText = text;
            _myImageIndex = index;
        }

        public IconListBoxItem(string text) : this(text, -1) // myText = text, _myImageIndex = -1
        {
        }

        public IconListBoxItem() : this("") // _myText= "", _myImageIndex = -1
        {
        }

        /// <summary>
        /// Returning the text lets the ListBox and the fallback drawing path show the item's label.
        /// </summary>
        public override string ToString()
        {
            return _myText;
        }
    }
    //-----------------------------------------------------------------
    class IconListBox : ListBox
    {
        private ImageList _myImageList;

        public ImageList ImageList
        {
            get
            {
                return _myImageList;
            }
            set
            {
                _myImageList = value;
            }
        }

        public IconListBox() : base()
        {
            // OwnerDrawFixed makes the list call OnDrawItem for each visible item, all at the same
            // height.
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();

            IconListBoxItem curItem;
            Rectangle itemBounds = e.Bounds;
            Size imageSize = _myImageList.ImageSize;

            try
            {
                // The cast fails for items that are not IconListBoxItem, and an index of -1 fails
                // the lookup; both end in the catch.
                curItem = (IconListBoxItem)Items[e.Index];
                if (curItem.ImageIndex != -1)
                {
                    _myImageList.Draw(e.Graphics, itemBounds.Left,
                    itemBounds.Top, curItem.ImageIndex);

                    // The text starts one image width to the right, so icon and label do not
                    // overlap.
                    e.Graphics.DrawString(curItem.Text, e.Font,
                      new SolidBrush(e.ForeColor),
                      itemBounds.Left + imageSize.Width, itemBounds.Top);
                }
                else
                {
                    e.Graphics.DrawString(curItem.Text, e.Font,
                      new SolidBrush(e.ForeColor), itemBounds.Left,
                      itemBounds.Top);
                }
            }
            catch
            {
                if (e.Index != -1)
                {
                    e.Graphics.DrawString(Items[e.Index].ToString(),
                    e.Font, new SolidBrush(e.ForeColor),
                    itemBounds.Left, itemBounds.Top);
                }
                else
                {
                    e.Graphics.DrawString(Text, e.Font, // Text = inbyggd text property
                    new SolidBrush(e.ForeColor), itemBounds.Left, itemBounds.Top);
                }
            }
            base.OnDrawItem(e);
        }

    }
}
