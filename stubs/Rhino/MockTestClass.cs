// Stand-in for the program's test utility: the base of the mock-driven test fixtures.
using System;
using NUnit.Framework;
using Rhino.Mocks;

namespace AlraLio.Utility.Rhino
{
    /// <summary>
    /// Gives each test a new <see cref="MockRepository"/> before its own set-up runs.
    /// </summary>
    public abstract class MockTestClass
    {
        protected MockRepository Mocks { get; private set; }

        [SetUp]
        public void SetUp()
        {
            Mocks = new MockRepository();
            SetupImpl();
        }

        protected abstract void SetupImpl();

        /// <summary>
        /// Replays the recorded expectations, runs the action and verifies that all were met.
        /// </summary>
        protected void ReplayAndVerify(Action action)
        {
            Mocks.ReplayAll();
            action();
            Mocks.VerifyAll();
        }
    }
}
