/*
 * Keeps a stack of back actions and, when Escape is pressed, runs the one registered most
 * recently.
 */
using System;
using System.Collections.Generic;
using DortaTix;
using UnityEngine;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/Back Button Manager")]
    public class BackButtonManager : Singleton<BackButtonManager>
    {
        /// <summary>
        /// Used as a stack: the last registered action is the first one run.
        /// </summary>
        private List<Action> _backButtonActions = new List<Action>();

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnEscapeKeyDown();
            }
        }

        public void RegisterBackAction(Action action)
        {
            _backButtonActions.Add(action);
        }

        public void UnRegisterBackAction(Action action)
        {
            // Remove drops only the first matching entry, so an action registered twice is still
            // left once.
            _backButtonActions.Remove(action);
        }

        private void OnEscapeKeyDown()
        {
            Action action = null;
            // Each action is popped before it runs, so it is used up even if it throws. A throwing
            // action is skipped and the next older one is tried, and the loop stops after the
            // first that completes.
            while (_backButtonActions.Count > 0)
            {
                action = _backButtonActions[_backButtonActions.Count - 1];
                _backButtonActions.RemoveAt(_backButtonActions.Count - 1);
                try
                {
                    action();
                    break;
                }
                catch { }
            }
        }
    }
}
