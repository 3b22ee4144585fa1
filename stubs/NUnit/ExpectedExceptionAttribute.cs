// Stand-in for NUnit 2's ExpectedExceptionAttribute, which NUnit 3 no longer has: an NUnit 3
// attribute that wraps the test and passes it only when it throws exactly the given type.
using System;
using NUnit.Framework.Interfaces;
using NUnit.Framework.Internal;
using NUnit.Framework.Internal.Commands;

namespace NUnit.Framework
{
    /// <summary>
    /// Marks a test that passes only when it throws an exception of exactly the given type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ExpectedExceptionAttribute : NUnitAttribute, IWrapTestMethod
    {
        private readonly Type m_exceptionType;

        public ExpectedExceptionAttribute(Type exceptionType)
        {
            m_exceptionType = exceptionType;
        }

        public TestCommand Wrap(TestCommand command)
        {
            return new ExpectedExceptionCommand(command, m_exceptionType);
        }

        /// <summary>
        /// Runs the wrapped test and turns its outcome into NUnit 2's expected-exception verdict.
        /// </summary>
        private class ExpectedExceptionCommand : DelegatingTestCommand
        {
            private readonly Type m_exceptionType;

            public ExpectedExceptionCommand(TestCommand innerCommand, Type exceptionType)
                : base(innerCommand)
            {
                m_exceptionType = exceptionType;
            }

            public override TestResult Execute(TestExecutionContext context)
            {
                Exception thrown = null;
                try
                {
                    innerCommand.Execute(context);
                }
                catch (Exception ex)
                {
                    thrown = ex is NUnitException && ex.InnerException != null ? ex.InnerException : ex;
                }

                if (thrown == null)
                    context.CurrentResult.SetResult(ResultState.Failure, m_exceptionType.Name + " was expected but nothing was thrown");
                else if (thrown.GetType() == m_exceptionType)
                    context.CurrentResult.SetResult(ResultState.Success);
                else
                    context.CurrentResult.SetResult(ResultState.Failure, m_exceptionType.Name + " was expected but " + thrown.GetType().Name + " was thrown: " + thrown.Message, thrown.StackTrace);
                return context.CurrentResult;
            }
        }
    }
}
