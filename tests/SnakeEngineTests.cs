using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Snake.Tests
{
    /// <summary>
    /// Drives the engine as the window does: each event handled, the message loop pumped so the
    /// timer ticks. The garden is a corridor of 16 x 3 with the snake on (1,1) and (2,1) heading
    /// Right, so the food can only lie in its path and the wall ends the run; it is long
    /// enough that the snake never fills it.
    /// </summary>
    public class SnakeEngineTests
    {
        private SnakeEngine Engine;
        private int Frames;
        private int Eaten;
        private List<int> Scores = new List<int>();
        private List<SnakeState> States = new List<SnakeState>();

        public SnakeEngineTests()
        {
            Environment.CurrentDirectory = TestSettings.Write(16, 3, 2, 1, 2);
            Engine = new SnakeEngine();
            Engine.CanvasChanged += () => Frames++;
            Engine.ScoreChanged += score => Scores.Add(score);
            Engine.StateChanged += () => States.Add(Engine.State);
            Engine.Eating += () => Eaten++;
        }

        /// <summary>
        /// Pumps the message loop until done holds, five seconds at most.
        /// </summary>
        private static void PumpUntil(Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 5000)
            {
                Application.DoEvents();
                Thread.Sleep(1);
            }
            Assert.True(done());
        }

        [Fact]
        public void Start_Moves_PauseStops_AndStartResumes()
        {
            Engine.Start();
            Assert.Equal(SnakeState.Running, Engine.State);
            int started = Frames;
            PumpUntil(() => Frames > started);

            Engine.Pause();
            Assert.Equal(SnakeState.Paused, Engine.State);
            int paused = Frames;
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < 200)
            {
                Application.DoEvents();
            }
            Assert.Equal(paused, Frames);

            Engine.Start();
            PumpUntil(() => Frames > paused);
            Assert.Equal(new List<SnakeState> { SnakeState.Running, SnakeState.Paused, SnakeState.Running }, States);
        }

        [Fact]
        public void Food_Scores_TheWallKills_AndStartBeginsANewGame()
        {
            Engine.Start();
            PumpUntil(() => Engine.State == SnakeState.Dead);

            Assert.Equal(10, Scores[0]);
            Assert.True(Eaten > 0);
            Assert.Equal(new List<SnakeState> { SnakeState.Running, SnakeState.Dead }, States);

            Engine.Start();
            Assert.Equal(0, Engine.Score);
            Assert.Equal(0, Scores[Scores.Count - 1]);
            Assert.Equal(SnakeState.Running, Engine.State);
        }
    }
}
