/*
 * Sorts ListView items by the text of one subitem column using String.Compare. The default is
 * column 0, ascending. Descending order negates the result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;

namespace Fenvevo.Host.Applications.PrinterUnInstallationWizard.HVGUI.FromDeviceView
{
    class ListViewItemComparerDV : IComparer
    {
        private int col;
        private SortOrder order;
        public ListViewItemComparerDV()
        {
            col = 0;
            order = SortOrder.Ascending;
        }
        public ListViewItemComparerDV(int column, SortOrder order)
        {
            col = column;
            this.order = order;
        }
        public int Compare(object x, object y)
        {
            int returnVal = -1;
            returnVal = String.Compare(((ListViewItem)x).SubItems[col].Text,
                                    ((ListViewItem)y).SubItems[col].Text);
            // Example: "a" against "b" compares negative in ascending order. Descending flips it
            // to positive, so "b" sorts first.
            if (order == SortOrder.Descending)
                returnVal *= -1;
            return returnVal;
        }
    }
}
