/*
 * Drives a SnakeBody on a 12 x 12 board through its OnMove and OnDead events, with the test
 * deciding what the head meets, and checks the starting layout, moving, growing on food, turning
 * and dying.
 */
using System.Drawing;
using Xunit;

namespace Snake.Tests
{
    public class SnakeBodyTests
    {
        private Point Head;
        /// <summary>
        /// This is the item OnMove reports for the cell the head enters; tests set it to Food or
        /// Wall before a move.
        /// </summary>
        private Item Next = Item.Nothing;
        private bool Dead;

        /// <summary>
        /// A snake with its head at (5,5) facing Right, wired as the engine wires it.
        /// </summary>
        private SnakeBody Build(int length)
        {
            var body = new SnakeBody(TestSettings.Load(12, 12, 5, 5, length));
            body.OnMove += (X, Y) => { Head = new Point(X, Y); return Next; };
            body.OnDead += () => Dead = true;
            return body;
        }

        [Fact]
        public void StartingLayout_TrailsBehindTheHead()
        {
            SnakeBody body = Build(3);

            Assert.Equal(3, body.Length);
            // Length 3 with the head on (5,5) facing Right gives (3,5), (4,5) and (5,5); with
            // false, the tail cell (3,5) is not counted.
            Assert.True(body.InBody(3, 5, true) && body.InBody(4, 5, true) && body.InBody(5, 5, true));
            Assert.False(body.InBody(3, 5, false));
            Assert.False(body.InBody(6, 5, true) || body.InBody(2, 5, true));
        }

        [Fact]
        public void Move_KeepsTheLength_AndFoodGrowsIt()
        {
            SnakeBody body = Build(3);

            body.Move();
            Assert.Equal(new Point(6, 5), Head);
            Assert.Equal(3, body.Length);
            // The body is now (4,5) to (6,5), so the old tail cell is free.
            Assert.False(body.InBody(3, 5, true));

            Next = Item.Food;
            body.Move();
            Assert.Equal(4, body.Length);
            // Food keeps the tail on (4,5), so the body runs from (4,5) to (7,5).
            Assert.True(body.InBody(4, 5, true));
        }

        [Fact]
        public void TurnRight_GoesDownOnTheScreen_AndASecondTurnWaitsForTheMove()
        {
            SnakeBody body = Build(3);

            body.Turn(DirectionChange.ToRight);
            // A turn is already pending, so this one has no effect: the head goes Down to (5,6),
            // with y growing downward.
            body.Turn(DirectionChange.ToLeft);
            body.Move();
            Assert.Equal(new Point(5, 6), Head);

            body.Turn(DirectionChange.ToLeft);
            body.Move();
            Assert.Equal(new Point(6, 6), Head);
        }

        [Fact]
        public void Wall_AndBody_Kill_ButTheLeavingTailDoesNot()
        {
            SnakeBody body = Build(3);
            Next = Item.Wall;
            body.Move();
            Assert.True(Dead);

            foreach (int length in new[] { 4, 5 })
            {
                Dead = false;
                Next = Item.Nothing;
                body = Build(length);
                // Three right turns bring the head back onto (4,5): the tail of a snake of 4, the
                // body of a snake of 5.
                for (int i = 0; i < 3; i++)
                {
                    // The head goes to (5,6) heading Down, then to (4,6) heading Left, then to
                    // (4,5) heading Up.
                    body.Turn(DirectionChange.ToRight);
                    body.Move();
                }
                Assert.Equal(new Point(4, 5), Head);
                Assert.Equal(length == 5, Dead);
            }
        }
    }
}
