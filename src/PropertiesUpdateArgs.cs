/*
 * Event data that carries one RdNode, stored as given and exposed read-only as ServerNode.
 */
using System;
using RdClient.RdTreeView;

namespace RdClient
{
    internal sealed class PropertiesUpdateArgs : EventArgs
    {
        private RdNode node;

        internal PropertiesUpdateArgs(RdNode node)
        {
            this.node = node;
        }

        internal RdNode ServerNode
        {
            get { return node; }
        }
    }
}
