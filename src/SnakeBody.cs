/*
 * Keeps a snake as a list of grid cells from tail (index 0) to head (last index), advances it one
 * cell per Move and draws it on the settings canvas in 30-pixel tiles. Move works out the new head
 * from the old head's direction and pending turn. It then asks the OnMove handler what lies there
 * and grows, shifts or dies. Turn only records a turn for the next Move. PaintEnds redraws the
 * cells a move changed, Paint draws the whole body, and both set Settings.CanvasChanged for the
 * owner to pick up. Move invokes OnMove and OnDead directly, so both need a handler before the
 * first Move.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Snake
{
    class SnakeBody
    {
        private GameSettings Settings;
        /// <summary>
        /// Each part stores its cell, the direction it was entered with, and any turn taken when
        /// leaving it.
        /// </summary>
        private List<SnakePart> Parts;

        private TileCheckEvent onMove = null;

        private EmptyEvent onDead = null;

        public int Length
        {
            get { return Parts.Count; }
        }

        public SnakeBody(GameSettings settings)
        {
            Settings = settings;

            // Unit step of the start direction; the body is laid out behind the head by
            // subtracting it. An unknown direction gives 0,0, which stacks every part on the head
            // cell.
            int dirX;
            int dirY;

            switch (Settings.StartDirection)
            {
                case Direction.Left:
                    dirX = -1;
                    dirY = 0;
                    break;
                case Direction.Up:
                    dirX = 0;
                    dirY = -1;
                    break;
                case Direction.Right:
                    dirX = +1;
                    dirY = 0;
                    break;
                case Direction.Down:
                    dirX = 0;
                    dirY = +1;
                    break;
                default:
                    dirY = dirX = 0;
                    break;
            }

            Parts = new List<SnakePart>();

            // Filled as a value, so each Add or Insert below stores a copy and Buffer can be
            // shifted and reused.
            SnakePart Buffer = default(SnakePart);

            Buffer.X = Settings.StartHead.X;
            Buffer.Y = Settings.StartHead.Y;
            Buffer.Direction = Settings.StartDirection;
            Buffer.DirectionChange = DirectionChange.None;

            Parts.Add(Buffer);

            // Each pass steps one cell back and inserts at the front, so the tail ends at index 0.
            // Example: head (10,5), Right, length 3 gives (8,5), (9,5), (10,5). A StartLength of 1
            // or less leaves only the head.
            for (int Idx = 1; Idx < Settings.StartLength; Idx++)
            {
                Buffer.X -= dirX;
                Buffer.Y -= dirY;

                Parts.Insert(0, Buffer);
            }
        }

        public void Move()
        {
            // The old head keeps its pending turn so PaintBody can later draw it as a curve; the
            // new head starts without one.
            var Previous = Parts[Parts.Count - 1];

            SnakePart Next = default(SnakePart);

            Next.X = Previous.X;
            Next.Y = Previous.Y;
            Next.DirectionChange = DirectionChange.None;

            // The key is direction + change * 4, which assumes four Direction values and
            // DirectionChange values None=0, ToLeft=1, ToRight=2. For example, Right + 4 becomes
            // Up and Right + 8 becomes Down. PaintTail and PaintBody rely on the same mapping.
            switch ((int)Previous.Direction + (int)Previous.DirectionChange * 4)
            {
                case (int)Direction.Up + 0:
                case (int)Direction.Right + 4:
                case (int)Direction.Left + 8:
                    Next.Y -= 1;
                    Next.Direction = Direction.Up;
                    break;
                case (int)Direction.Down + 0:
                case (int)Direction.Left + 4:
                case (int)Direction.Right + 8:
                    Next.Y += 1;
                    Next.Direction = Direction.Down;
                    break;
                case (int)Direction.Right + 0:
                case (int)Direction.Down + 4:
                case (int)Direction.Up + 8:
                    Next.X += 1;
                    Next.Direction = Direction.Right;
                    break;
                case (int)Direction.Left + 0:
                case (int)Direction.Up + 4:
                case (int)Direction.Down + 8:
                    Next.X -= 1;
                    Next.Direction = Direction.Left;
                    break;
            }

            Item Check = this.onMove(Next.X, Next.Y);

            // Passing false skips index 0: on a plain step the tail leaves its cell during this
            // move, so moving into it is allowed. Only a Nothing answer is checked against the
            // body.
            if (Check == Item.Nothing && this.InBody(Next.X, Next.Y, false)) Check = Item.Wall;

            switch (Check)
            {
                case Item.Nothing:
                case Item.Fruit:
                    // The head is added before painting and the tail removed after it, because
                    // PaintEnds(true) clears Parts[0] as the old tail and draws Parts[1] as the
                    // new one.
                    Parts.Add(Next);
                    this.PaintEnds(true);
                    Parts.RemoveAt(0);
                    break;
                // The head still moves into the blocking cell and is drawn before OnDead fires.
                case Item.Wall:
                    Parts.Add(Next);
                    this.PaintEnds(true);
                    Parts.RemoveAt(0);
                    this.onDead();
                    break;
                // The tail stays, so Length grows by one and the tail cells aren't repainted.
                case Item.Food:
                    Parts.Add(Next);
                    this.PaintEnds(false);
                    break;
            }
        }

        /// <summary>
        /// Only the first turn per step counts: once the head has a pending change, later calls are
        /// ignored until Move adds a fresh head. The change is relative, so ToLeft while moving Up
        /// leads Left.
        /// </summary>
        public void Turn(DirectionChange change)
        {
            if (Parts[Parts.Count - 1].DirectionChange == DirectionChange.None)
            {
                // The indexer returns a copy of the part, so it is read, edited and written back.
                var Edited = Parts[Parts.Count - 1];
                Edited.DirectionChange = change;
                Parts[Parts.Count - 1] = Edited;
            }
        }

        public bool InBody(int X, int Y, bool WithTail)
        {
            // Converting !WithTail gives a start of 1 when the tail is excluded and 0 when it is
            // included.
            for (int i = Convert.ToInt32(!WithTail); i < Parts.Count; i++)
            {
                if (Parts[i].X == X && Parts[i].Y == Y)
                {
                    return true;
                }
            }

            return false;
        }

        public event TileCheckEvent OnMove
        {
            add
            {
                // Combining delegates and storing the result are serialized by a lock on this
                // instance.
                lock (this)
                {
                    this.onMove += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.onMove -= value;
                }
            }
        }
        public event EmptyEvent OnDead
        {
            add
            {
                lock (this)
                {
                    this.onDead += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.onDead -= value;
                }
            }
        }

        /// <summary>
        /// Takes a center and radius instead of a bounding box: the box is 2*radius square, its
        /// top-left at the center minus the radius.
        /// </summary>
        private void MyFillPie(Graphics graphics, Brush brush, int middleX, int middleY, int radius, int start, int length)
        {
            graphics.FillPie(brush, middleX - radius, middleY - radius, radius * 2, radius * 2, start, length);
        }

        private void PaintFloor(Graphics grx, int X, int Y)
        {
            grx.FillRectangle(Settings.FloorColor, X * 30, Y * 30, 30, 30);
        }
        /// <summary>
        /// Each case draws a 5-pixel stub at the edge facing the body, a half-ellipse bulging in
        /// the direction of travel, another half-ellipse closing the back, then two eyes near the
        /// front.
        /// </summary>
        private void PaintHead(Graphics grx, int X, int Y, Direction direction, DirectionChange change)
        {
            switch (direction)
            {
                case Direction.Up:
                    grx.FillRectangle(Settings.SnakeColor, X * 30 + 5, Y * 30 + 25, 20, 5);
                    grx.FillPie(Settings.SnakeColor, X * 30 + 2, Y * 30 + 0, 26, 40, 180, 180);
                    grx.FillPie(Settings.SnakeColor, X * 30 + 2, Y * 30 + 10, 26, 20, 0, 180);

                    grx.FillEllipse(Settings.SnakeEyesColor, X * 30 + 5, Y * 30 + 7, 5, 5);
                    grx.FillEllipse(Settings.SnakeEyesColor, X * 30 + 20, Y * 30 + 7, 5, 5);
                    break;
                case Direction.Down:
                    grx.FillRectangle(Settings.SnakeColor, X * 30 + 5, Y * 30 + 0, 20, 5);
                    grx.FillPie(Settings.SnakeColor, X * 30 + 2, Y * 30 - 10, 26, 40, 0, 180);
                    grx.FillPie(Settings.SnakeColor, X * 30 + 2, Y * 30 + 0, 26, 20, 180, 180);

                    grx.FillEllipse(Settings.SnakeEyesColor, X * 30 + 5, Y * 30 + 18, 5, 5);
                    grx.FillEllipse(Settings.SnakeEyesColor, X * 30 + 20, Y * 30 + 18, 5, 5);
                    break;
                case Direction.Right:
                    grx.FillRectangle(Settings.SnakeColor, X * 30 + 0, Y * 30 + 5, 5, 20);
                    grx.FillPie(Settings.SnakeColor, X * 30 - 10, Y * 30 + 2, 40, 26, -90, 180);
                    grx.FillPie(Settings.SnakeColor, X * 30 + 0, Y * 30 + 2, 20, 26, +90, 180);

                    grx.FillEllipse(Settings.SnakeEyesColor, X * 30 + 18, Y * 30 + 5, 5, 5);
                    grx.FillEllipse(Settings.SnakeEyesColor, X * 30 + 18, Y * 30 + 20, 5, 5);
                    break;
                case Direction.Left:
                    grx.FillRectangle(Settings.SnakeColor, X * 30 + 25, Y * 30 + 5, 5, 20);
                    grx.FillPie(Settings.SnakeColor, X * 30 + 0, Y * 30 + 2, 40, 26, +90, 180);
                    grx.FillPie(Settings.SnakeColor, X * 30 + 10, Y * 30 + 2, 20, 26, -90, 180);

                    grx.FillEllipse(Settings.SnakeEyesColor, X * 30 + 7, Y * 30 + 5, 5, 5);
                    grx.FillEllipse(Settings.SnakeEyesColor, X * 30 + 7, Y * 30 + 20, 5, 5);
                    break;
            }
        }
        /// <summary>
        /// Clears the cell, then draws a 20-pixel-wide half-ellipse whose flat side lies on the
        /// edge toward the next part, using the same key as Move. Example: Up with no turn uses a
        /// 20x50 box from Y*30-25 and draws its lower half, filling from the top edge down 25
        /// pixels with a rounded end.
        /// </summary>
        private void PaintTail(Graphics grx, int X, int Y, Direction direction, DirectionChange change)
        {
            grx.FillRectangle(Settings.FloorColor, X * 30, Y * 30, 30, 30);

            switch ((int)direction + (int)change * 4)
            {
                case (int)Direction.Up + 0:
                case (int)Direction.Right + 4:
                case (int)Direction.Left + 8:
                    grx.FillPie(Settings.SnakeColor, X * 30 + 5, Y * 30 + -25, 20, 50, 0, 180);
                    break;
                case (int)Direction.Down + 0:
                case (int)Direction.Left + 4:
                case (int)Direction.Right + 8:
                    grx.FillPie(Settings.SnakeColor, X * 30 + 5, Y * 30 + 5, 20, 50, 180, 180);
                    break;
                case (int)Direction.Right + 0:
                case (int)Direction.Down + 4:
                case (int)Direction.Up + 8:
                    grx.FillPie(Settings.SnakeColor, X * 30 + 5, Y * 30 + 5, 50, 20, +90, 180);
                    break;
                case (int)Direction.Left + 0:
                case (int)Direction.Up + 4:
                case (int)Direction.Down + 8:
                    grx.FillPie(Settings.SnakeColor, X * 30 + -25, Y * 30 + 5, 50, 20, -90, 180);
                    break;
            }
        }
        /// <summary>
        /// Parts without a turn get a straight 20-pixel band. A turned part gets a quarter ring,
        /// outer radius 25 in snake color with radius 5 cut back to floor, centered on the corner
        /// between its entry and exit edges, so the ring's 5 to 25 span lines up with the straight
        /// bands.
        /// </summary>
        private void PaintBody(Graphics grx, int X, int Y, Direction direction, DirectionChange change)
        {
            grx.FillRectangle(Settings.FloorColor, X * 30, Y * 30, 30, 30);

            switch ((int)direction + (int)change * 4)
            {
                case (int)Direction.Up + 0:
                case (int)Direction.Down + 0:
                    grx.FillRectangle(Settings.SnakeColor, X * 30 + 5, Y * 30 + 0, 20, 30);
                    break;
                case (int)Direction.Right + 0:
                case (int)Direction.Left + 0:
                    grx.FillRectangle(Settings.SnakeColor, X * 30 + 0, Y * 30 + 5, 30, 20);
                    break;
                // Entering Right and leaving Up, or entering Down and leaving Left, both join the
                // left and top edges. The ring centers on the top-left corner, and angles 0 to 90
                // keep it inside the tile.
                case (int)Direction.Right + 4:
                case (int)Direction.Down + 8:
                    MyFillPie(grx, Settings.SnakeColor, X * 30, Y * 30, 25, 0, 90);
                    MyFillPie(grx, Settings.FloorColor, X * 30, Y * 30, 5, 0, 90);
                    break;
                case (int)Direction.Down + 4:
                case (int)Direction.Left + 8:
                    MyFillPie(grx, Settings.SnakeColor, (X + 1) * 30, Y * 30, 25, 90, 90);
                    MyFillPie(grx, Settings.FloorColor, (X + 1) * 30, Y * 30, 5, 90, 90);
                    break;
                case (int)Direction.Left + 4:
                case (int)Direction.Up + 8:
                    MyFillPie(grx, Settings.SnakeColor, (X + 1) * 30, (Y + 1) * 30, 25, 180, 90);
                    MyFillPie(grx, Settings.FloorColor, (X + 1) * 30, (Y + 1) * 30, 5, 180, 90);
                    break;
                case (int)Direction.Up + 4:
                case (int)Direction.Right + 8:
                    MyFillPie(grx, Settings.SnakeColor, (X) * 30, (Y + 1) * 30, 25, 270, 90);
                    MyFillPie(grx, Settings.FloorColor, (X) * 30, (Y + 1) * 30, 5, 270, 90);
                    break;
            }
        }

        /// <summary>
        /// Expects the new head already added: with tailMoved, Parts[0] is the outgoing tail and
        /// Parts[1] the new tail. The old head at Count-2 is redrawn as body so its turn shows as a
        /// curve. Needs at least two parts.
        /// </summary>
        public void PaintEnds(bool tailMoved)
        {
            SnakePart Current;

            using (Graphics grx = Graphics.FromImage(Settings.Canvas))
            {
                if (tailMoved)
                {
                    Current = Parts[0];
                    PaintFloor(grx, Current.X, Current.Y);
                    Current = Parts[1];
                    PaintTail(grx, Current.X, Current.Y, Current.Direction, Current.DirectionChange);
                }
                Current = Parts[Parts.Count - 2];
                PaintBody(grx, Current.X, Current.Y, Current.Direction, Current.DirectionChange);
                Current = Parts[Parts.Count - 1];
                PaintHead(grx, Current.X, Current.Y, Current.Direction, Current.DirectionChange);
            }

            Settings.CanvasChanged = true;
        }

        /// <summary>
        /// Draws every part over the canvas, tail first and head last; with a single part the head
        /// is drawn over the tail in the same cell.
        /// </summary>
        public void Paint()
        {
            SnakePart Current;

            using (Graphics grx = Graphics.FromImage(Settings.Canvas))
            {
                Current = Parts[0];
                PaintTail(grx, Current.X, Current.Y, Current.Direction, Current.DirectionChange);
                for (int i = 1; i < Parts.Count - 1; i++)
                {
                    Current = Parts[i];
                    PaintBody(grx, Current.X, Current.Y, Current.Direction, Current.DirectionChange);
                }
                Current = Parts[Parts.Count - 1];
                PaintHead(grx, Current.X, Current.Y, Current.Direction, Current.DirectionChange);
            }

            Settings.CanvasChanged = true;
        }
    }
}
