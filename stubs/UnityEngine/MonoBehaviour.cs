// Stands in for Unity's engine: MonoBehaviour's invokes, coroutines and messages, run on a game
// clock that the host moves on with PassTime, as the engine's frame loop would.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour
    {
        private class Step
        {
            public double due;
            public MonoBehaviour owner;
            public string method;
            public float rate;
            public IEnumerator routine;
        }

        private static double time;
        private static readonly List<Step> steps = new List<Step>();

        public static void PassTime(float seconds)
        {
            double end = time + seconds;
            while (true)
            {
                Step next = null;
                foreach (Step step in steps)
                {
                    if (step.due <= end && (next == null || step.due < next.due))
                    {
                        next = step;
                    }
                }
                if (next == null)
                {
                    break;
                }
                time = next.due;
                if (next.routine != null)
                {
                    steps.Remove(next);
                    next.owner.StartCoroutine(next.routine);
                }
                else
                {
                    next.due += next.rate;
                    next.owner.SendMessage(next.method);
                }
            }
            time = end;
        }

        // The scene is unloaded: every invoke and coroutine stops.
        public static void UnloadScene()
        {
            steps.Clear();
        }

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                // Only a yielded WaitForSeconds is handled. Current is cast to it, so yielding
                // null throws InvalidCastException here, whereas Unity resumes such a routine on
                // the next frame.
                steps.Add(new Step { due = time + ((WaitForSeconds)routine.Current).seconds, owner = this, routine = routine });
            }
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            steps.Add(new Step { due = MonoBehaviour.time + time, owner = this, method = methodName, rate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            steps.RemoveAll(step => step.owner == this && step.method == methodName);
        }

        // A message that this component has no method for is ignored.
        public void SendMessage(string methodName, object value = null)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // Unity's SendMessage by default logs an error when no method takes the message; this
            // stub stays silent.
            if (method != null)
            {
                method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, value == null ? null : new[] { value }, null);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
