// Stand-in for ObjectListView (BrightIdeasSoftware), not served: a virtual ListView with one
// row an object, each cell the value of its column's AspectName property read from the object.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public class ObjectListView : ListView, ISupportInitialize
    {
        public enum ColumnSelectBehaviour
        {
            Submenu
        }

        private readonly List<object> objects = new List<object>();

        public ObjectListView()
        {
            RetrieveVirtualItem += (sender, e) =>
            {
                object model = objects[e.ItemIndex];
                e.Item = new ListViewItem(Columns.Cast<OLVColumn>()
                    .Select(c => System.Convert.ToString(model.GetType().GetProperty(c.AspectName)?.GetValue(model, null)))
                    .ToArray());
            };
        }

        public List<OLVColumn> AllColumns { get; } = new List<OLVColumn>();
        /// <summary>
        /// These settings are only stored here; in ObjectListView they change the display, for
        /// example RowHeight sets the row height and UseFiltering turns on filtering.
        /// </summary>
        public bool HeaderWordWrap { get; set; }
        public bool IncludeColumnHeadersInCopy { get; set; }
        public int RowHeight { get; set; }
        public ColumnSelectBehaviour SelectColumnsOnRightClickBehaviour { get; set; }
        public bool ShowImagesOnSubItems { get; set; }
        public bool UseExplorerTheme { get; set; }
        public bool UseFiltering { get; set; }

        public void AddObject(object modelObject)
        {
            objects.Add(modelObject);
            VirtualListSize = objects.Count;
        }

        /// <summary>Shows the object's row again with the object's current values.</summary>
        public void RefreshObject(object modelObject)
        {
            int index = objects.IndexOf(modelObject);
            if (index >= 0)
                RedrawItems(index, index, false);
        }

        public void ClearObjects()
        {
            objects.Clear();
            VirtualListSize = 0;
        }

        public int GetItemCount()
        {
            return objects.Count;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class FastObjectListView : ObjectListView
    {
    }

    public class OLVColumn : ColumnHeader
    {
        public string AspectName { get; set; }
        public Rectangle? CellPadding { get; set; }
        public bool FillsFreeSpace { get; set; }
    }
}
