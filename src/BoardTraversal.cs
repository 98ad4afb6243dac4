using System.Collections.Generic;

/// <summary>
/// Breadth-first walk over the board: positions are {x, y}, each square is queued at most once
/// until reset.
/// </summary>
public class BoardTraversal {

	private Queue<int[]> queue = new Queue<int[]>();
	private bool[,] queued = new bool[StrategoBoard.SIZE,StrategoBoard.SIZE];

	public void addToPositionQueue( int x, int y ) {
		queued[x,y] = true;
		queue.Enqueue( new int[]{ x, y } );
	}

	/// <summary>
	/// The next queued position, or null when the queue is empty.
	/// </summary>
	public int[] NextPosition {
		get {
			if( queue.Count == 0 ) return null;
			return queue.Dequeue();
		}
	}

	/// <summary>
	/// The on-board, non-lake squares next to (x, y); with unqueuedOnly, only those never queued.
	/// </summary>
	public List<int[]> getNeighbours( int x, int y, bool unqueuedOnly ) {
		List<int[]> neighbours = new List<int[]>();
		int[][] moveDirections = StrategoBoard.MoveDirections;
		for( int i=0;i<moveDirections.Length;i++ ) {
			int xx = x+moveDirections[i][0];
			int yy = y+moveDirections[i][1];
			if( StrategoBoard.isAccessibleField( xx, yy ) && ( !unqueuedOnly || !queued[xx,yy] ) )
				neighbours.Add( new int[]{ xx, yy } );
		}
		return neighbours;
	}

	public void reset() {
		queue.Clear();
		queued = new bool[StrategoBoard.SIZE,StrategoBoard.SIZE];
	}
}
