/*
 * Thin wrappers over UnityEngine.Debug for logging, conditional warnings and assertions. Every
 * method has a Conditional attribute, so calls to it, including evaluation of their arguments, are
 * removed from builds that don't define DEBUG (logging and warnings) or ASSERT (assertions).
 */
using UnityEngine;
using System.Diagnostics;

namespace DemoObserver {
    public class Common {
        [Conditional("DEBUG")]
        public static void Log(object message) {
            UnityEngine.Debug.Log(message);
        }

        /// <summary>
        /// Runs string.Format before logging, so a format with more placeholders than args throws
        /// FormatException.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Log(string format, params object[] args) {
            UnityEngine.Debug.Log(string.Format(format, args));
        }

        /// <summary>
        /// The context object goes to Unity, so selecting the console entry highlights that object.
        /// </summary>
        [Conditional("DEBUG")]
        public static void LogWarning(object message, UnityEngine.Object context) {
            UnityEngine.Debug.LogWarning(message, context);
        }

        [Conditional("DEBUG")]
        public static void LogWarning(UnityEngine.Object context, string format, params object[] args) {
            UnityEngine.Debug.LogWarning(string.Format(format, args), context);
        }

        /// <summary>
        /// The sense is inverted: it logs only when condition is false, so pass the state you
        /// expect to hold.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Warning(bool condition, object message) {
            if (!condition) {
                UnityEngine.Debug.LogWarning(message);
            }
        }

        [Conditional("DEBUG")]
        public static void Warning(bool condition, object message, UnityEngine.Object context) {
            if (!condition) {
                UnityEngine.Debug.LogWarning(message, context);
            }
        }

        [Conditional("DEBUG")]
        public static void Warning(bool condition, UnityEngine.Object context, string format, params object[] args) {
            if (!condition) {
                UnityEngine.Debug.LogWarning(string.Format(format, args), context);
            }
        }

        /// <summary>
        /// Throws UnityException when condition is false; without ASSERT the check disappears and
        /// execution simply continues.
        /// </summary>
        [Conditional("ASSERT")]
        public static void Assert(bool condition) {
            if (!condition) {
                throw new UnityException();
            }
        }

        [Conditional("ASSERT")]
        public static void Assert(bool condition, string message) {
            if (!condition) {
                throw new UnityException(message);
            }
        }

        [Conditional("ASSERT")]
        public static void Assert(bool condition, string format, params object[] args) {
            if (!condition) {
                throw new UnityException(string.Format(format, args));
            }
        }
    }
}
