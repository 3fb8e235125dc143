namespace Analysis.Library {
	/// <summary>
	/// 整列法列挙型
	/// </summary>
	public enum SortingTypes : int {
		/// <summary>
		/// Member values are explicit; keep them fixed if they are stored or compared as integers.
		/// </summary>
		QuickSort = 0,
		ShellSort = 1,
		BubbleSort = 2,
		HeapSort = 3,
		SelectionSort = 4,
	}//整列法列挙型
}
