/*
 * Schedules actions through StaticCoroutine. Delayed.Action runs an action, with or without a
 * parameter, after a number of seconds and can be cancelled. ShieldedAction runs its action
 * once per window: the first Hit starts a timer, later Hits during the wait are ignored, and
 * clearing the handle lets the next Hit start a new window.
 */
using System;
using System.Collections;
using UnityEngine;

internal class Delayed
{
    internal class Action
    {
        System.Action action;
        float delay;
        Coroutine cr;

        public Action(System.Action _action, float _delay)
        {
            action = _action;
            delay = _delay;
            // The wait starts in the constructor, so creating the object schedules the action.
            Invoke();
        }

        void Invoke()
        {
            cr = StaticCoroutine.Start(Wait_c());
        }

        IEnumerator Wait_c()
        {
            yield return new WaitForSeconds(delay);
            action.Invoke();
        }

        /// <summary>
        /// Stopping the coroutine before the delay ends means the action never runs.
        /// </summary>
        public void Cancel()
        {
            if (cr != null)
            {
                StaticCoroutine.Stop(cr);
            }
        }
    }

    internal class Action<T>
    {
        System.Action<T> action;
        T param;
        float delay;
        Coroutine cr;

        public Action(System.Action<T> _action, T _param, float _delay)
        {
            action = _action;
            param = _param;
            delay = _delay;
            Invoke();
        }

        void Invoke()
        {
            cr = StaticCoroutine.Start(Wait_c());
        }

        IEnumerator Wait_c()
        {
            yield return new WaitForSeconds(delay);
            action.Invoke(param);
        }

        public void Cancel()
        {
            if (cr != null)
            {
                StaticCoroutine.Stop(cr);
            }
        }
    }
}

internal class ShieldedAction
{
    Action action;
    Coroutine cr;
    float shieldTime;

    public ShieldedAction(System.Action _action, float _shieldTime)
    {
        action = _action;
        shieldTime = _shieldTime;
        Hit();
    }

    public void Hit()
    {
        // While a wait is pending, further Hits do nothing.
        if (cr == null)
        {
            cr = StaticCoroutine.Start(Wait_c());
        }
    }

    IEnumerator Wait_c()
    {
        if (shieldTime > 0)
        {
            yield return new WaitForSeconds(shieldTime);
        }
        else
        {
            // With a zero or negative shield time, the action still waits one frame.
            yield return null;
        }
        action.Invoke();
        // Clearing the handle after the action runs lets the next Hit begin a new wait.
        cr = null;
    }
}
