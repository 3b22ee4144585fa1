// Stand-in for Rhino Mocks (not served): Expect.Call, LastCall and the options of a recorded call.
using System;
using Rhino.Mocks.Constraints;

namespace Rhino.Mocks
{
    /// <summary>
    /// What a recorded call is to do when it is made during replay.
    /// </summary>
    public interface IMethodOptions<T>
    {
        /// <summary>
        /// This interface has no Repeat, which Rhino Mocks' IMethodOptions offers, so each
        /// expectation here can match only one call during replay.
        /// </summary>
        IMethodOptions<T> Return(T value);
        IMethodOptions<T> IgnoreArguments();
        IMethodOptions<T> Do(Delegate action);
        IMethodOptions<T> OutRef(params object[] values);
        IMethodOptions<T> Constraints(params AbstractConstraint[] constraints);
        IMethodOptions<T> Throw(Exception exception);
        IMethodOptions<T> PropertyBehavior();
    }

    /// <summary>
    /// Options of the call recorded last.
    /// </summary>
    public static class Expect
    {
        public static IMethodOptions<T> Call<T>(T ignored)
        {
            return new MethodOptions<T>(MockRepository.LastExpectation);
        }
    }

    /// <summary>
    /// Options of the call recorded last, for calls that return nothing.
    /// </summary>
    public static class LastCall
    {
        /// <summary>
        /// Rhino Mocks' LastCall also offers Return, Do, Constraints and Repeat, among others; this
        /// stub has only these three.
        /// </summary>
        public static IMethodOptions<object> IgnoreArguments()
        {
            return new MethodOptions<object>(MockRepository.LastExpectation).IgnoreArguments();
        }

        public static IMethodOptions<object> Throw(Exception exception)
        {
            return new MethodOptions<object>(MockRepository.LastExpectation).Throw(exception);
        }

        public static IMethodOptions<object> PropertyBehavior()
        {
            return new MethodOptions<object>(MockRepository.LastExpectation).PropertyBehavior();
        }
    }

    internal class MethodOptions<T> : IMethodOptions<T>
    {
        private readonly Expectation m_expectation;

        public MethodOptions(Expectation expectation)
        {
            m_expectation = expectation;
        }

        public IMethodOptions<T> Return(T value)
        {
            m_expectation.m_returnValue = value;
            return this;
        }

        public IMethodOptions<T> IgnoreArguments()
        {
            m_expectation.m_bIgnoreArguments = true;
            return this;
        }

        public IMethodOptions<T> Do(Delegate action)
        {
            m_expectation.m_action = action;
            return this;
        }

        public IMethodOptions<T> OutRef(params object[] values)
        {
            m_expectation.m_outRefValues = values;
            return this;
        }

        public IMethodOptions<T> Constraints(params AbstractConstraint[] constraints)
        {
            m_expectation.m_constraints = constraints;
            return this;
        }

        public IMethodOptions<T> Throw(Exception exception)
        {
            m_expectation.m_exception = exception;
            return this;
        }

        public IMethodOptions<T> PropertyBehavior()
        {
            m_expectation.MakePropertyBehavior();
            return this;
        }
    }
}
