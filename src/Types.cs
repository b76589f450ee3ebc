namespace Snake
{
    /// <summary>
    /// An event with no arguments.
    /// </summary>
    public delegate void EmptyEvent();

    /// <summary>
    /// Carries the new score.
    /// </summary>
    public delegate void ScoreEvent(int score);

    /// <summary>
    /// Asks what lies on the cell X, Y.
    /// </summary>
    delegate Item TileCheckEvent(int X, int Y);

    /// <summary>
    /// Asks whether the snake holds the cell X, Y.
    /// </summary>
    delegate bool SnakeCheckEvent(int X, int Y);

    /// <summary>
    /// The four headings, clockwise, so that direction + change * 4 gives a unique key.
    /// </summary>
    enum Direction
    {
        Up = 0,
        Right = 1,
        Down = 2,
        Left = 3
    }

    /// <summary>
    /// A turn pending on a part, as seen from the snake's own heading.
    /// </summary>
    enum DirectionChange
    {
        None = 0,
        ToLeft = 1,
        ToRight = 2
    }

    enum Item
    {
        Nothing,
        Food,
        Fruit,
        Wall
    }

    public enum SnakeState
    {
        Waiting,
        Running,
        Paused,
        Dead
    }

    /// <summary>
    /// One cell of the snake with its heading and the turn it carries.
    /// </summary>
    struct SnakePart
    {
        public int X;
        public int Y;
        public Direction Direction;
        public DirectionChange DirectionChange;
    }
}
