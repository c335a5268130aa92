/*
 * Argument guards that take one to five references, test them in parameter order and throw
 * ArgumentNullException at the first null one, so a later null argument goes unreported. A method
 * returns normally only when every argument is non-null. Parameters are typed as System.Object, so
 * == here compares references only: a destroyed Unity object passed in is not null and passes the
 * check. Each exception's argument text comes from A.IT.CC with a fixed numeric key per position.
 */
using System;

namespace Utilities
{
    // Provides common preconditions.
    internal static class Preconditions
    {
        // Verifies that a reference is not null.
        public static void VerifyNotNull(Object ob)
        {
            // A single check; a null ob throws with the text from key 214999.
            if (ob == null) { throw new System.ArgumentNullException(A.IT.CC(214999)); }
        }

        // Verifies that references are not null.
        public static void VerifyNotNullA(Object ob, Object o)
        {
            // If both are null, only the first throw runs, so the key 220044 text appears only
            // when ob is non-null.
            if (ob == null) { throw new System.ArgumentNullException(A.IT.CC(220029)); }
            if (o == null) { throw new System.ArgumentNullException(A.IT.CC(220044)); }
        }

        // Verifies that references are not null.
        public static void VerifyNotNullB(Object ob, Object o, Object o2)
        {
            // Three checks; o2 is reached only when ob and o are both non-null.
            if (ob == null) { throw new System.ArgumentNullException(A.IT.CC(214999)); }
            if (o == null) { throw new System.ArgumentNullException(A.IT.CC(220059)); }
            if (o2 == null) { throw new System.ArgumentNullException(A.IT.CC(220068)); }
        }

        // Verifies that references are not null.
        public static void VerifyNotNullC(Object ob, Object o)
        {
            // The same keys as the first two checks of VerifyNotNullB.
            if (ob == null) { throw new System.ArgumentNullException(A.IT.CC(214999)); }
            if (o == null) { throw new System.ArgumentNullException(A.IT.CC(220059)); }
        }

        // Verifies that references are not null.
        public static void VerifyNotNullD(Object ob, Object o)
        {
            // The second check uses key 220068, the same one as VerifyNotNullB's third check.
            if (ob == null) { throw new System.ArgumentNullException(A.IT.CC(214999)); }
            if (o == null) { throw new System.ArgumentNullException(A.IT.CC(220068)); }
        }

        // Verifies that references are not null.
        public static void VerifyNotNullE(Object ob, Object objectNull)
        {
            // The second argument's text comes from key 220085.
            if (ob == null) { throw new System.ArgumentNullException(A.IT.CC(214999)); }
            if (objectNull == null) { throw new System.ArgumentNullException(A.IT.CC(220085)); }
        }

        // Verifies that references are not null.
        public static void VerifyNotNullF(Object ob, Object o)
        {
            // Neither check uses key 214999 for ob; the keys here are 220104 and 220115.
            if (ob == null) { throw new System.ArgumentNullException(A.IT.CC(220104)); }
            if (o == null) { throw new System.ArgumentNullException(A.IT.CC(220115)); }
        }

        // Verifies that references are not null.
        public static void VerifyNotNullG(Object ob, Object o)
        {
            if (ob == null) { throw new System.ArgumentNullException(A.IT.CC(214999)); }
            if (o == null) { throw new System.ArgumentNullException(A.IT.CC(220128)); }
        }

        // Verifies that references are not null.
        public static void VerifyNotNullH(Object ob, Object o, Object o2)
        {
            // Three checks; the keys run 214999, 220128, 220151.
            if (ob == null) { throw new System.ArgumentNullException(A.IT.CC(214999)); }
            if (o == null) { throw new System.ArgumentNullException(A.IT.CC(220128)); }
            if (o2 == null) { throw new System.ArgumentNullException(A.IT.CC(220151)); }
        }

        // Verifies that references are not null.
        public static void VerifyNotNullI(Object ob, Object o, Object o2)
        {
            // It differs from VerifyNotNullH only in the third key, 220182.
            if (ob == null) { throw new System.ArgumentNullException(A.IT.CC(214999)); }
            if (o == null) { throw new System.ArgumentNullException(A.IT.CC(220128)); }
            if (o2 == null) { throw new System.ArgumentNullException(A.IT.CC(220182)); }
        }

        // Verifies that references are not null.
        public static void VerifyNotNullJ(Object ob, Object o, Object o2)
        {
            // The second check uses key 220211, the same as in K.
            if (ob == null) { throw new System.ArgumentNullException(A.IT.CC(214999)); }
            if (o == null) { throw new System.ArgumentNullException(A.IT.CC(220211)); }
            if (o2 == null) { throw new System.ArgumentNullException(A.IT.CC(220182)); }
        }

        // Verifies that references are not null.
        public static void VerifyNotNullK(Object ob, Object o, Object o2)
        {
            // The keys run 214999, 220211, 220068.
            if (ob == null) { throw new System.ArgumentNullException(A.IT.CC(214999)); }
            if (o == null) { throw new System.ArgumentNullException(A.IT.CC(220211)); }
            if (o2 == null) { throw new System.ArgumentNullException(A.IT.CC(220068)); }
        }

        // Verifies that references are not null.
        public static void VerifyNotNullL(Object ob, Object o, Object o2, Object o3, Object o4)
        {
            // Five checks, the most of any method here; o4 is tested only after the four before it
            // pass.
            if (ob == null) { throw new System.ArgumentNullException(A.IT.CC(220248)); }
            if (o == null) { throw new System.ArgumentNullException(A.IT.CC(220259)); }
            if (o2 == null) { throw new System.ArgumentNullException(A.IT.CC(220270)); }
            if (o3 == null) { throw new System.ArgumentNullException(A.IT.CC(220303)); }
            if (o4 == null) { throw new System.ArgumentNullException(A.IT.CC(220182)); }
        }

        // Verifies that references are not null.
        public static void VerifyNotNullM(object obj, object obj2, object obj3, object obj4)
        {
            // Four checks with lowercase object, which is the same type as Object.
            if (obj == null) { throw new System.ArgumentNullException(A.IT.CC(214999)); }
            if (obj2 == null) { throw new System.ArgumentNullException(A.IT.CC(220128)); }
            if (obj3 == null) { throw new System.ArgumentNullException(A.IT.CC(220151)); }
            if (obj4 == null) { throw new System.ArgumentNullException(A.IT.CC(220182)); }
        }
    }
}
