namespace CSKicksCollection.Trees
{
	/// <summary>
	/// A node of a binary tree: a value, its two children and its parent.
	/// </summary>
	public class BinaryTreeNode<T>
	{
		public BinaryTreeNode(T value)
		{
			Value = value;
		}

		public T Value { get; set; }

		public BinaryTreeNode<T> LeftChild { get; set; }
		public BinaryTreeNode<T> RightChild { get; set; }
		/// <summary>
		/// Nothing here links Parent to the child setters; whoever attaches nodes keeps them
		/// consistent.
		/// </summary>
		public BinaryTreeNode<T> Parent { get; set; }
	}
}
