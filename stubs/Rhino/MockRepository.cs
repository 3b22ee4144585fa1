// Stand-in for Rhino Mocks (not served): the record/replay strict mocks that the tests use, on
// Castle DynamicProxy. Only the calls the tests make are here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Castle.DynamicProxy;
using Rhino.Mocks.Constraints;

namespace Rhino.Mocks
{
    /// <summary>
    /// Makes strict mocks: calls made before <see cref="ReplayAll"/> record expectations, calls
    /// made after it must match one of them.
    /// </summary>
    public class MockRepository
    {
        /// <summary>
        /// Rhino Mocks' repository also makes dynamic mocks, stubs and partial mocks; this stub
        /// makes only strict mocks, through CreateMock.
        /// </summary>
        private static readonly ProxyGenerator s_proxyGenerator = new ProxyGenerator();

        [ThreadStatic]
        private static Expectation s_lastExpectation;

        private readonly List<Expectation> m_expectations = new List<Expectation>();
        private readonly List<string> m_unexpectedCalls = new List<string>();
        private bool m_bReplaying;

        /// <summary>
        /// Creates a strict mock of an interface, or of a class whose virtual members are then
        /// intercepted; a class without a parameterless constructor gets default arguments.
        /// </summary>
        public T CreateMock<T>()
        {
            MockInterceptor interceptor = new MockInterceptor(this);
            object mock;
            if (typeof(T).IsInterface)
            {
                mock = s_proxyGenerator.CreateInterfaceProxyWithoutTarget(typeof(T), interceptor);
            }
            else
            {
                // Rhino Mocks' CreateMock takes constructor arguments for a class; this stub takes
                // none and calls the accessible constructor with the fewest parameters, passing
                // null or the zero value for each one.
                ConstructorInfo constructor = typeof(T).GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(c => c.IsPublic || c.IsFamily || c.IsFamilyOrAssembly)
                    .OrderBy(c => c.GetParameters().Length).First();
                object[] arguments = constructor.GetParameters().Select(p => DefaultOf(p.ParameterType)).ToArray();
                mock = s_proxyGenerator.CreateClassProxy(typeof(T), arguments, interceptor);
            }
            interceptor.m_bActive = true;
            return (T)mock;
        }

        public void ReplayAll()
        {
            m_bReplaying = true;
        }

        /// <summary>
        /// Fails when a call had no expectation or an expectation was not met.
        /// </summary>
        public void VerifyAll()
        {
            List<string> failures = new List<string>(m_unexpectedCalls);
            failures.AddRange(m_expectations.Where(e => !e.m_bUsed && !e.m_bPropertyBehavior).Select(e => "Expected call not made: " + e));
            if (failures.Count > 0)
                throw new ExpectationViolationException(string.Join(Environment.NewLine, failures));
        }

        internal static Expectation LastExpectation
        {
            get
            {
                if (s_lastExpectation == null)
                    throw new InvalidOperationException("No call on a mock has been recorded.");
                return s_lastExpectation;
            }
        }

        internal static object DefaultOf(Type type)
        {
            return type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
        }

        private void HandleCall(MockInterceptor mock, IInvocation invocation)
        {
            PropertyInfo property;
            if (mock.TryGetBehaviorProperty(invocation.Method, out property))
            {
                if (invocation.Arguments.Length == 0)
                    invocation.ReturnValue = mock.m_propertyValues[property];
                else
                    mock.m_propertyValues[property] = invocation.Arguments[0];
                return;
            }

            if (!m_bReplaying)
            {
                s_lastExpectation = new Expectation(mock, invocation.Method, (object[])invocation.Arguments.Clone());
                m_expectations.Add(s_lastExpectation);
                invocation.ReturnValue = DefaultOf(invocation.Method.ReturnType);
                return;
            }

            // Matching is unordered: the first unused expectation in record order wins, since the
            // Ordered mode of Rhino Mocks' repository is not offered here.
            Expectation expectation = m_expectations.FirstOrDefault(e => !e.m_bUsed && e.Matches(mock, invocation));
            if (expectation == null)
            {
                string message = "Unexpected call: " + Expectation.Describe(invocation.Method, invocation.Arguments);
                m_unexpectedCalls.Add(message);
                throw new ExpectationViolationException(message);
            }
            expectation.m_bUsed = true;
            expectation.Run(invocation);
        }

        /// <summary>
        /// Sends every intercepted call of one mock to its repository.
        /// </summary>
        internal class MockInterceptor : IInterceptor
        {
            private readonly MockRepository m_repository;
            internal readonly Dictionary<PropertyInfo, object> m_propertyValues = new Dictionary<PropertyInfo, object>();
            internal bool m_bActive;

            public MockInterceptor(MockRepository repository)
            {
                m_repository = repository;
            }

            public void Intercept(IInvocation invocation)
            {
                // Calls made while the proxy is being constructed, and Equals, GetHashCode and
                // ToString, run the real object's code.
                if (!m_bActive || invocation.Method.DeclaringType == typeof(object))
                {
                    if (invocation.Method.IsAbstract)
                        invocation.ReturnValue = DefaultOf(invocation.Method.ReturnType);
                    else
                        invocation.Proceed();
                    return;
                }
                m_repository.HandleCall(this, invocation);
            }

            internal bool TryGetBehaviorProperty(MethodInfo accessor, out PropertyInfo property)
            {
                property = m_propertyValues.Keys.FirstOrDefault(p => p.GetGetMethod(true) == accessor || p.GetSetMethod(true) == accessor);
                return property != null;
            }
        }
    }

    /// <summary>
    /// One recorded call and what it is to do when it is made again.
    /// </summary>
    internal class Expectation
    {
        private readonly MockRepository.MockInterceptor m_mock;
        private readonly MethodInfo m_method;
        private readonly object[] m_arguments;
        internal bool m_bUsed;
        internal bool m_bPropertyBehavior;
        internal bool m_bIgnoreArguments;
        internal AbstractConstraint[] m_constraints;
        internal object m_returnValue;
        internal Delegate m_action;
        internal object[] m_outRefValues;
        internal Exception m_exception;

        public Expectation(MockRepository.MockInterceptor mock, MethodInfo method, object[] arguments)
        {
            m_mock = mock;
            m_method = method;
            m_arguments = arguments;
        }

        internal bool Matches(MockRepository.MockInterceptor mock, IInvocation invocation)
        {
            if (mock != m_mock || invocation.Method != m_method)
                return false;
            if (m_bIgnoreArguments)
                return true;
            ParameterInfo[] parameters = m_method.GetParameters();
            for (int i = 0; i < parameters.Length; i++)
            {
                bool bMatch = m_constraints != null
                    ? m_constraints[i].Eval(invocation.Arguments[i])
                    : parameters[i].IsOut || AreEqual(m_arguments[i], invocation.Arguments[i]);
                if (!bMatch)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Equality by Equals, arrays element by element.
        /// </summary>
        internal static bool AreEqual(object expected, object actual)
        {
            Array expectedArray = expected as Array;
            Array actualArray = actual as Array;
            if (expectedArray != null && actualArray != null)
                return expectedArray.Length == actualArray.Length
                    && expectedArray.Cast<object>().Zip(actualArray.Cast<object>(), AreEqual).All(b => b);
            return Equals(expected, actual);
        }

        internal void Run(IInvocation invocation)
        {
            if (m_exception != null)
                throw m_exception;
            if (m_action != null)
            {
                object[] arguments = (object[])invocation.Arguments.Clone();
                try
                {
                    invocation.ReturnValue = m_action.DynamicInvoke(arguments);
                }
                catch (TargetInvocationException ex)
                {
                    ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                }
                SetRefArguments(invocation, m_method.GetParameters().Where(p => p.ParameterType.IsByRef).Select(p => arguments[p.Position]).ToArray());
                return;
            }
            if (m_outRefValues != null)
                SetRefArguments(invocation, m_outRefValues);
            invocation.ReturnValue = m_returnValue ?? MockRepository.DefaultOf(m_method.ReturnType);
        }

        /// <summary>
        /// Hands the values, in order, to the call's ref and out arguments.
        /// </summary>
        private void SetRefArguments(IInvocation invocation, object[] values)
        {
            ParameterInfo[] parameters = m_method.GetParameters();
            int iValue = 0;
            for (int i = 0; i < parameters.Length && iValue < values.Length; i++)
            {
                if (parameters[i].ParameterType.IsByRef)
                    invocation.SetArgumentValue(i, values[iValue++]);
            }
        }

        internal void MakePropertyBehavior()
        {
            PropertyInfo property = m_method.DeclaringType.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .First(p => p.GetGetMethod(true) == m_method || p.GetSetMethod(true) == m_method);
            m_bPropertyBehavior = true;
            m_mock.m_propertyValues[property] = m_arguments.Length == 1 ? m_arguments[0] : MockRepository.DefaultOf(property.PropertyType);
        }

        internal static string Describe(MethodInfo method, object[] arguments)
        {
            return method.DeclaringType.Name + "." + method.Name + "(" + string.Join(", ", arguments.Select(a => a == null ? "null" : a.ToString())) + ")";
        }

        public override string ToString()
        {
            return Describe(m_method, m_arguments);
        }
    }

    /// <summary>
    /// Thrown on a call that no expectation allows, and by VerifyAll.
    /// </summary>
    public class ExpectationViolationException : Exception
    {
        /// <summary>
        /// Rhino Mocks declares this exception in the Rhino.Mocks.Exceptions namespace, while this
        /// stub puts it in Rhino.Mocks.
        /// </summary>
        public ExpectationViolationException(string message)
            : base(message)
        {
        }
    }
}
