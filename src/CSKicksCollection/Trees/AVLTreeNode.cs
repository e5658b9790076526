/*
 * Narrows the parent and child links of a binary tree node to the AVL node type; reads cast the
 * base links, and writes store to them.
 */
using System;

namespace CSKicksCollection.Trees
{
	public class AVLTreeNode<T> : BinaryTreeNode<T> where T : IComparable
	{
		public AVLTreeNode(T value) : base(value)
		{

		}

		new public AVLTreeNode<T> LeftChild
		{
			// A null link casts to null, but a base link holding a node of another type makes this
			// cast throw.
			get { return (AVLTreeNode<T>)base.LeftChild; }
			set { base.LeftChild = value; }
		}
		new public AVLTreeNode<T> RightChild
		{
			get { return (AVLTreeNode<T>)base.RightChild; }
			set { base.RightChild = value; }
		}
		new public AVLTreeNode<T> Parent
		{
			get { return (AVLTreeNode<T>)base.Parent; }
			set { base.Parent = value; }
		}
	}
}
