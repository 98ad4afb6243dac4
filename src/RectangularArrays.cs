/// <summary>
/// Jagged arrays of a fixed shape, indexed [x][y] as the plans use them.
/// </summary>
public static class RectangularArrays {

	public static int[][] ReturnRectangularIntArray( int size1, int size2 ) {
		int[][] array = new int[size1][];
		for( int i=0;i<size1;i++ )
			array[i] = new int[size2];
		return array;
	}

	public static int[][][] ReturnRectangularIntArray3( int size1, int size2, int size3 ) {
		int[][][] array = new int[size1][][];
		for( int i=0;i<size1;i++ ) {
			array[i] = new int[size2][];
			for( int j=0;j<size2;j++ )
				array[i][j] = new int[size3];
		}
		return array;
	}
}
