using System;
using System.Collections;
using UnityEngine;
using w;
using Xunit;

namespace Game.Tests
{
    public class CoroutineTests : EngineTest
    {
        [Fact]
        public void CoroutinerRunsARoutineUnderTheSingletonRootUntilRemoved()
        {
            var root = new GameObject("MonoSingletonRoot");
            int steps = 0;
            IEnumerator Count()
            {
                while (true)
                {
                    steps++;
                    yield return null;
                }
            }

            Coroutiner.StartCoroutine(Count());
            Assert.Same(root.transform, GameObject.Find("Coroutiner").transform.parent);
            Step(3);
            Assert.True(steps >= 3);

            Coroutiner.Remove();
            Step();
            int stopped = steps;
            Step(3);
            Assert.Equal(stopped, steps);
            Assert.Null(GameObject.Find("Coroutiner"));
        }

        [Fact]
        public void WrapperHandsOnTheRoutinesResultOrItsError()
        {
            CoroutineWrapper<int>.CoroutineResult got = null;
            IEnumerator Work()
            {
                yield return new WaitForSeconds(0.5f);
                yield return new CoroutineWrapper<int>.CoroutineResult { result = 42 };
            }
            Coroutiner.StartCoroutine(CoroutineWrapper<int>.wrapperCoroutine(Work(), r => got = r));
            Step();
            Assert.Null(got);
            PlayerLoop.Run(1f);
            Assert.Equal(42, got.result);
            Assert.Null(got.strErrMsg);

            got = null;
            IEnumerator Fail()
            {
                yield return null;
                throw new InvalidOperationException("broken");
            }
            Coroutiner.StartCoroutine(CoroutineWrapper<int>.wrapperCoroutine(Fail(), r => got = r));
            Step(2);
            Assert.Equal("broken", got.strErrMsg);
        }
    }
}
