// Stand-in for Rhino Mocks (not served): the argument constraints that the tests use.
namespace Rhino.Mocks.Constraints
{
    /// <summary>
    /// A test on one argument of a call, used instead of equality.
    /// </summary>
    public abstract class AbstractConstraint
    {
        public abstract bool Eval(object argument);
    }

    /// <summary>
    /// Makes the constraints.
    /// </summary>
    public static class Is
    {
        public static AbstractConstraint NotNull()
        {
            return new PredicateConstraint(argument => argument != null);
        }

        public static AbstractConstraint Equal(object expected)
        {
            return new PredicateConstraint(argument => Expectation.AreEqual(expected, argument));
        }

        private class PredicateConstraint : AbstractConstraint
        {
            private readonly System.Predicate<object> m_predicate;

            public PredicateConstraint(System.Predicate<object> predicate)
            {
                m_predicate = predicate;
            }

            public override bool Eval(object argument)
            {
                return m_predicate(argument);
            }
        }
    }
}
