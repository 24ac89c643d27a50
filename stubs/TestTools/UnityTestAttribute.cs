// A plain stand-in for Unity's test tools, not Unity: a [UnityTest] method returns an enumerator that
// NUnit runs to its end, one stand-in frame per yield.
using System;
using System.Collections;
using NUnit.Framework;
using NUnit.Framework.Interfaces;
using NUnit.Framework.Internal;
using NUnit.Framework.Internal.Builders;
using NUnit.Framework.Internal.Commands;

namespace UnityEngine.TestTools
{
    [AttributeUsage(AttributeTargets.Method)]
    public class UnityTestAttribute : NUnitAttribute, ISimpleTestBuilder, IImplyFixture, IWrapTestMethod
    {
        public TestMethod BuildFrom(IMethodInfo method, Test suite)
        {
            // The enumerator is the result, so the builder is told one is expected; Wrap runs it.
            var parms = new TestCaseParameters { ExpectedResult = null };
            return new NUnitTestCaseBuilder().BuildTestMethod(method, suite, parms);
        }

        public TestCommand Wrap(TestCommand command) { return new EnumeratorCommand(command.Test); }

        class EnumeratorCommand : TestCommand
        {
            public EnumeratorCommand(Test test) : base(test) { }

            public override TestResult Execute(TestExecutionContext context)
            {
                try
                {
                    var steps = (IEnumerator)((TestMethod)Test).Method.Invoke(context.TestObject, null);
                    while (steps.MoveNext()) Engine.Frame();
                    context.CurrentResult.SetResult(ResultState.Success);
                }
                catch (Exception e)
                {
                    context.CurrentResult.RecordException(e is System.Reflection.TargetInvocationException ? e.InnerException : e);
                }
                return context.CurrentResult;
            }
        }
    }
}
