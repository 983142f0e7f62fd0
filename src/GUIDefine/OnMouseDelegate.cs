/*
 * A generic struct that bundles seven mouse or touch callbacks, each of which receives the GUI
 * object of type T that raised it. Because it is a struct, every delegate field starts out null.
 * Callers must check a field before they invoke it, since invoking a null delegate throws
 * NullReferenceException.
 */
using UnityEngine;

namespace GUIDefine
{
    public struct OnMouseDelegate<T>
    {
        public delegate void OnDown(T gui);
        public delegate void OnDrag(T gui);
        public delegate void OnUp(T gui);
        public delegate void OnEnter(T gui);
        public delegate void OnOver(T gui);
        public delegate void OnExit(T gui);
        public delegate void OnUpButton(T gui);

        public OnDown onDown;
        public OnDrag onDrag;
        public OnUp onUp;
        public OnEnter onEnter;
        public OnOver onOver;
        public OnExit onExit;
        /// <summary>
        /// Holds the callback for a release that is meant to count as a button press, kept apart
        /// from the plain onUp.
        /// </summary>
        public OnUpButton onUpAsButton;
    }
}
