/*
 * Placeholder NUnit tests with no assertions: one plain test and one play-mode coroutine test that
 * yields a single frame, so both always pass and check nothing about the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.TestTools;
using NUnit.Framework;

public class NewPlayModeTest
{
    // A Test behaves as an ordinary method
    [Test]
    public void NewPlayModeTestSimplePasses()
    {
        // Use the Assert class to test conditions
    }

    // A UnityTest behaves like a coroutine in Play Mode. In Edit Mode you can use
    // `yield return null;` to skip a frame.
    [UnityTest]
    public IEnumerator NewPlayModeTestWithEnumeratorPasses()
    {
        // Use the Assert class to test conditions.
        // Use yield to skip a frame.
        yield return null;
    }
}
