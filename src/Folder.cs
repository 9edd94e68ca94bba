/*
 * Holds one folder of the connections tree: its name, whether it is expanded, and the list of its
 * RemoteDesktop entries.
 */
using System;
using System.Collections.Generic;

namespace RdClient
{
    /// <summary>
    /// A folder of the connections tree with its desktops in tree order
    /// </summary>
    [Serializable()]
    class Folder
    {
        private string name;
        private bool expanded;
        /// <summary>
        /// Nodes returns this same list and has no setter, so callers add, remove and reorder
        /// desktops in place, and that order is the tree order.
        /// </summary>
        private List<RemoteDesktop> nodes = new List<RemoteDesktop>();

        internal Folder(string name, bool expanded)
        {
            this.name = name;
            this.expanded = expanded;
        }

        internal string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        internal bool Expanded
        {
            get { return this.expanded; }
            set { this.expanded = value; }
        }

        internal List<RemoteDesktop> Nodes
        {
            get { return this.nodes; }
        }
    }
}
