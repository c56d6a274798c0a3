using System;

namespace Quadaria.Utilities.AABBTrees {
    public class Selection {
        public static void main(string[] args) {
            testMedian();
        }

        /// <summary>
        /// Returns the median of an array.
        /// </summary>
        /// <param name="array"> the array </param>
        /// <returns> the median </returns>
        public static double qs(double[] array) {
            // Key index is Length/2, the upper median for even lengths; e.g. 4 elements select
            // index 2. The array is reordered in place.
            return quickselect(array, 0, array.Length-1, array.Length/2);
        }
        /// <summary>
        /// Returns the median of an array of triangles.
        /// </summary>
        /// <param name="array"> the array </param>
        /// <returns> the median </returns>
        public static Triangle qsTx(Triangle[] array) {
            // The Tx, Ty and Tz variants order triangles by the x, y or z of cen. An empty array
            // gives r = -1 and then indexes a[0], which throws.
            return quickselectTx(array, 0, array.Length -1, array.Length/2);
        }
        /// <summary>
        /// Returns the median of an array of triangles.
        /// </summary>
        /// <param name="array"> the array </param>
        /// <returns> the median </returns>
        public static Triangle qsTx(Triangle[] array, int l, int r) {
            // r is exclusive here and is passed on as r - 1. The key is the middle of [l, r); e.g.
            // l = 2, r = 7 selects index 4.
            return quickselectTx(array, l, r - 1, l + ((r - l) >> 1));
        }

        /// <summary>
        /// Returns the median of an array of triangles.
        /// </summary>
        /// <param name="array"> the array </param>
        /// <returns> the median </returns>
        public static Triangle qsTy(Triangle[] array) {
            return quickselectTy(array, 0, array.Length -1, array.Length/2);
        }
        /// <summary>
        /// Returns the median of an array of triangles.
        /// </summary>
        /// <param name="array"> the array </param>
        /// <returns> the median </returns>
        public static Triangle qsTy(Triangle[] array, int l, int r) {
            return quickselectTy(array, l, r - 1, l + ((r - l) >> 1));
        }

        /// <summary>
        /// Returns the median of an array of triangles.
        /// </summary>
        /// <param name="array"> the array </param>
        /// <returns> the median </returns>
        public static Triangle qsTz(Triangle[] array) {
            return quickselectTz(array, 0, array.Length -1, array.Length/2);
        }
        /// <summary>
        /// Returns the median of an array of triangles.
        /// </summary>
        /// <param name="array"> the array </param>
        /// <returns> the median </returns>
        public static Triangle qsTz(Triangle[] array, int l, int r) {
            return quickselectTz(array, l, r - 1, l + ((r - l) >> 1));
        }

        // divide-and-conquer implementation of Hoare's quickselect()
        //
        // Also see: https://codereview.stackexchange.com/questions/51881/quickselect-in-c
        public static double quickselect(double[] a, int l, int r, int key) {
            while (true) {
                int size = r - l;
                // A range of one element (or none) is settled; the answer sits at key.
                if (size <= 0) {
                    return a[key];
                }
                // choose key
                int mid = l + (size >> 1);
                // The middle element is parked at r as pivot, so a sentinel >= tmp always stops
                // the upward scan.
                double tmp = a[mid];
                a[mid] = a[r];
                a[r] = tmp;

                // partition in [l .. r]
                int less = l - 1, greater = r;    // before && after
                int tieless = less, tiegreater = r;   // for same-key comparison

                for (;;) {
                    // No bound check is needed: at worst the scan stops at a[r], which equals tmp.
                    for (; a[++less] < tmp;) ;
                    // The downward scan has no sentinel, so it stops explicitly at l.
                    while (a[--greater] > tmp) {
                        if (greater == l) {
                            break;
                        }
                    }

                    if (less >= greater)
                        break;

                    exchange(a, less, greater);   // a[less] >= temp >= a[greater]

                    // Values equal to the pivot are collected at both ends (l..tieless,
                    // tiegreater..r-1) so they can be moved to the middle afterwards.
                    if (a[less] == tmp)     // handle all tie-case at the most left
                        exchange(a, ++tieless, less);
                    if (a[greater] == tmp)  // also the right
                        exchange(a, --tiegreater, greater);
                }
                // divide-and-conquer, three partitions: (l .. tieless), (tiegreater .. r)
                if (a[less] > tmp) {
                    a[r] = a[less];
                    a[less] = tmp;
                }

                // greater and less now bound the pivot slot; the two loops below swap the
                // collected ties next to it, widening the equal block.
                greater = less - 1;
                less++;
                // type ternary : try to adjust less & greater

                for (int k = l; k <= tieless; ++k, --greater)   // move : a[l: less-1] <= tmp 
                    exchange(a, k, greater);

                for (int k = r - 1; k >= tiegreater; --k, ++less)// move : a[l: less-1] >= tmp 
                    exchange(a, k, less);

                // iterate on section within "key"
                if (less > key) { // move : a[l .. less] < pivot = a[key]
                    r = greater;
                }
                else { // move : a[less .. r] > pivot = a[key]
                    l = less;
                }
                // divide-and-conquer
            }
        }

        // divide-and-conquer implementation of Hoare's quickselect()
        //
        // Also see: https://codereview.stackexchange.com/questions/51881/quickselect-in-c
        public static Triangle quickselectTx(Triangle[] a, int l, int r, int key) {
            while (true) {
                int size = r - l;
                if (size <= 0) {
                    return a[key];
                }
                // choose key
                int mid = l + (size >> 1);
                // Pivot is the triangle's cen.x; whole triangles are swapped so the partition
                // moves them together.
                Triangle tri = a[mid];
                double tmp = tri.cen.x;
                a[mid] = a[r];
                a[r] = tri;

                // partition in [l .. r]
                int less = l - 1, greater = r;    // before && after
                int tieless = less, tiegreater = r;   // for same-key comparison

                for (;;) {
                    while (a[++less].cen.x < tmp) ;
                    while (a[--greater].cen.x > tmp) {
                        if (greater == l) {
                            break;
                        }
                    }

                    if (less >= greater)
                        break;

                    exchangeT(a, less, greater);   // a[less] >= temp >= a[greater]

                    if (a[less].cen.x == tmp)     // handle all tie-case at the most left
                        exchangeT(a, ++tieless, less);
                    if (a[greater].cen.x == tmp)  // also the right
                        exchangeT(a, --tiegreater, greater);
                }
                // divide-and-conquer, three partitions: (l .. tieless), (tiegreater .. r)
                if (a[less].cen.x > tmp) {
                    a[r] = a[less];
                    a[less] = tri;
                }

                greater = less - 1;
                less++;
                // type ternary : try to adjust less & greater

                for (int k = l; k <= tieless; ++k, --greater)   // move : a[l: less-1] <= tmp 
                    exchangeT(a, k, greater);

                for (int k = r - 1; k >= tiegreater; --k, ++less)// move : a[l: less-1] >= tmp 
                    exchangeT(a, k, less);

                // iterate on section within "key"
                if (less > key) { // move : a[l .. less] < pivot = a[key]
                    r = greater;
                }
                else { // move : a[less .. r] > pivot = a[key]
                    l = less;
                }
                // divide-and-conquer
            }
        }
        // divide-and-conquer implementation of Hoare's quickselect()
        //
        // Also see: https://codereview.stackexchange.com/questions/51881/quickselect-in-c
        public static Triangle quickselectTy(Triangle[] a, int l, int r, int key) {
            while (true) {
                int size = r - l;
                if (size <= 0) {
                    return a[key];
                }
                // choose key
                int mid = l + (size >> 1);
                // Same algorithm as quickselectTx, keyed on cen.y.
                Triangle tri = a[mid];
                double tmp = tri.cen.y;
                a[mid] = a[r];
                a[r] = tri;

                // partition in [l .. r]
                int less = l - 1, greater = r;    // before && after
                int tieless = less, tiegreater = r;   // for same-key comparison

                for (;;) {
                    while (a[++less].cen.y < tmp) ;
                    while (a[--greater].cen.y > tmp) {
                        if (greater == l) {
                            break;
                        }
                    }

                    if (less >= greater)
                        break;

                    exchangeT(a, less, greater);   // a[less] >= temp >= a[greater]

                    if (a[less].cen.y == tmp)     // handle all tie-case at the most left
                        exchangeT(a, ++tieless, less);
                    if (a[greater].cen.y == tmp)  // also the right
                        exchangeT(a, --tiegreater, greater);
                }
                // divide-and-conquer, three partitions: (l .. tieless), (tiegreater .. r)
                if (a[less].cen.y > tmp) {
                    a[r] = a[less];
                    a[less] = tri; 
                }

                greater = less - 1;
                less++;
                // type ternary : try to adjust less & greater

                for (int k = l; k <= tieless; ++k, --greater)   // move : a[l: less-1] <= tmp 
                    exchangeT(a, k, greater);

                for (int k = r - 1; k >= tiegreater; --k, ++less)// move : a[l: less-1] >= tmp 
                    exchangeT(a, k, less);

                // iterate on section within "key"
                if (less > key) { // move : a[l .. less] < pivot = a[key]
                    r = greater;
                }
                else { // move : a[less .. r] > pivot = a[key]
                    l = less;
                }
                // divide-and-conquer
            }
        }
        // divide-and-conquer implementation of Hoare's quickselect()
        //
        // Also see: https://codereview.stackexchange.com/questions/51881/quickselect-in-c
        public static Triangle quickselectTz(Triangle[] a, int l, int r, int key) {
            while (true) {
                int size = r - l;
                if (size <= 0) {
                    return a[key];
                }
                // choose key
                int mid = l + (size >> 1);
                // Same algorithm as quickselectTx, keyed on cen.z.
                Triangle tri = a[mid];
                double tmp = tri.cen.z;
                a[mid] = a[r];
                a[r] = tri;

                // partition in [l .. r]
                int less = l - 1, greater = r;    // before && after
                int tieless = less, tiegreater = r;   // for same-key comparison

                for (;;) {
                    while (a[++less].cen.z < tmp) ;
                    while (a[--greater].cen.z > tmp) {
                        if (greater == l) {
                            break;
                        }
                    }

                    if (less >= greater)
                        break;

                    exchangeT(a, less, greater);   // a[less] >= temp >= a[greater]

                    if (a[less].cen.z == tmp)     // handle all tie-case at the most left
                        exchangeT(a, ++tieless, less);
                    if (a[greater].cen.z == tmp)  // also the right
                        exchangeT(a, --tiegreater, greater);
                }
                // divide-and-conquer, three partitions: (l .. tieless), (tiegreater .. r)
                if (a[less].cen.z > tmp) {
                    a[r] = a[less];
                    a[less] = tri;
                }

                greater = less - 1;
                less++;
                // type ternary : try to adjust less & greater

                for (int k = l; k <= tieless; ++k, --greater)   // move : a[l: less-1] <= tmp 
                    exchangeT(a, k, greater);

                for (int k = r - 1; k >= tiegreater; --k, ++less)// move : a[l: less-1] >= tmp 
                    exchangeT(a, k, less);

                // iterate on section within "key"
                if (less > key) { // move : a[l .. less] < pivot = a[key]
                    r = greater;
                }
                else { // move : a[less .. r] > pivot = a[key]
                    l = less;
                }
                // divide-and-conquer
            }
        }

        // test the linear-time median-finding algorithm
        public static void testMedian() {
            // A one-element array only exercises the size <= 0 early return.
            double [] arr = new double[]{ 1 };
            for (int i = 0; i < arr.Length; i++)
                Console.WriteLine(arr[i] + " ");
            Console.WriteLine();
            qs(arr);
            for (int i = 0; i < arr.Length; i++)
                Console.WriteLine(arr[i] + " ");
            Console.WriteLine();
        }

        static void exchange(double[] a, int i, int j) {
            double t = a[i];
            a[i] = a[j];
            a[j] = t;
        }
        static void exchangeT(Triangle[] a, int i, int j){
            Triangle t = a[i];
            a[i] = a[j];
            a[j] = t;
        }
    }
}
