/*
 * Holds the list box helpers a form calls from its events: file drag-and-drop, moving the selected
 * item up or down, clearing the list, and deleting the selection. Each method reads and changes
 * the ListBox it is given and keeps no state of its own.
 */
using System.Windows.Forms;

internal class myClass_ListBox_Control
{
    public myClass_ListBox_Control()
    {
    }

    public void DragEnter(DragEventArgs e)
    {
        // Only file drops are accepted; any other drag shows the no-drop cursor.
        if (e.Data.GetDataPresent(DataFormats.FileDrop))
        {
            e.Effect = DragDropEffects.All;
            return;
        }
        e.Effect = DragDropEffects.None;
    }

    public string[] DragDrop(DragEventArgs e)
    {
        // Returns null when the data is not a string array.
        return e.Data.GetData(DataFormats.FileDrop) as string[];
    }

    public void Up_one_item_in_the_Listbox(ListBox listBox)
    {
        if (listBox.SelectedItem == null)
        {
            return;
        }
        int index = listBox.SelectedIndex;
        // The first item cannot move up, so nothing changes.
        if (index == 0)
        {
            return;
        }
        object item = listBox.SelectedItem;
        // The item is removed and reinserted one slot up, then reselected so repeated clicks keep
        // moving the same entry.
        listBox.Items.Remove(item);
        listBox.Items.Insert(index - 1, item);
        listBox.SelectedIndex = index - 1;
    }

    public void Down_one_item_in_the_Listbox(ListBox listBox)
    {
        if (listBox.SelectedItem == null)
        {
            return;
        }
        int index = listBox.SelectedIndex;
        if (index == listBox.Items.Count - 1)
        {
            return;
        }
        object item = listBox.SelectedItem;
        listBox.Items.Remove(item);
        listBox.Items.Insert(index + 1, item);
        listBox.SelectedIndex = index + 1;
    }

    public void All_list_clear(ListBox listBox)
    {
        listBox.Items.Clear();
    }

    public void Selected_item_delete(ListBox listBox)
    {
        if (listBox.SelectedItem == null)
        {
            return;
        }
        int index = listBox.SelectedIndex;
        // When the last item is deleted, the selection moves to the new last item. Deleting index
        // 2 of 3 selects index 1, and deleting the only item gives -1, which clears the selection.
        if (index == listBox.Items.Count - 1)
        {
            index--;
        }
        listBox.Items.Remove(listBox.SelectedItem);
        listBox.SelectedIndex = index;
    }
}
