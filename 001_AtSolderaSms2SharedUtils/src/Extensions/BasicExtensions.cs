using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using ServiceStack.Common.Extensions;
using ServiceStack.Text;

namespace At.Soldera.Sms2.Shared.Utils.Extensions
{
    public static class ExceptionExtension
    {
        public static string GetInnerExceptionMessage(this Exception ex)
        {
            String firstFoundMessage = ex.Message;
            Exception currentException = ex;
            while (currentException != null)
            {
                currentException = currentException.InnerException;
                if (currentException != null)
                    firstFoundMessage = currentException.Message;
            }
            return firstFoundMessage;
        }
    }

    public static class ByteArrayExtensions
    {
        /// <summary>
        /// Applies XOR operation on all bytes in <param name="sequence"></param>.
        /// </summary>
        public static int Xor(this byte[] sequence)
        {
            return sequence.Aggregate(0, (current, element) => current ^ element);
        }
    }

    public static class CollectionExtensions
    {
        /// <summary>
        /// Checks whether a collection of <typeparamref name="TSource"/> starts with a <param name="expectedStart"/> sequence of <typeparamref name="TSource"/>.
        /// </summary>
        /// <typeparam name="TSource">Type of the enumeration entries.</typeparam>
        /// <param name="collection">Checked collection.</param>
        /// <param name="expectedStart">Expected start sequence.</param>
        /// <returns>True if the Checked Collection starts with the expected start sequence, false otherwise.</returns>
        public static bool StartsWith<TSource>(this ICollection<TSource> collection, params TSource[] expectedStart)
        {
            var result = true;

            // Check if the Checked sequence is even longer than the expected start sequence.
            if (collection.Count() < expectedStart.Count())
            {
                return false;
            }

            // Check element by element whether it is equal.
            for (var i = 0; i < expectedStart.GetLength(); i++)
            {
                result &= expectedStart.ElementAt(i).Equals(collection.ElementAt(i));
            }

            return result;
        }

        /// <summary>
        /// Checks whether the <param name="collection"/> ends with the specified <param name="expectedEndSequence"/>.
        /// </summary>
        /// <typeparam name="T">Type of the elements in both collections.</typeparam>
        /// <param name="collection">Checked collection.</param>
        /// <param name="expectedEndSequence">Expected end sequence.</param>
        /// <returns>True if the Checked Collection ends with the expected end sequence, false otherwise.</returns>
        public static bool EndsWith<T>(this ICollection<T> collection, ICollection<T> expectedEndSequence)
        {
            var result = true;

            // Check if the Checked sequence is not even longer than the expected end sequence.
            if (collection.GetLength() < expectedEndSequence.GetLength())
            {
                return false;
            }

            // Start checking from the back.
            var count = 1;

            // Checking from the back, so start with the last index and decrement the counter.
            for (var i = expectedEndSequence.GetLength() - 1; i > -1; i--)
            {
                // Set the colloection index for the checked sequence.
                var checkedCollectionIndex = collection.Count() - count;

                result &= expectedEndSequence.ElementAt(i).Equals(collection.ElementAt(checkedCollectionIndex));

                // Increment count varialbe.
                count++;
            }

            return result;
        }

        /// <summary>
        /// Slices the collection int a smaller one.
        /// </summary>
        /// <param name="collection">Collection to be sliced.</param>
        /// <param name="index">Start index.</param>
        /// <param name="count">Count of elements.</param>
        /// <typeparam name="TSource">Type of collection's entries.</typeparam>
        /// <returns>Sliced collection.</returns>
        public static ICollection<TSource> Slice<TSource>(this ICollection<TSource> collection, int index, int count)
        {
            if (index >= collection.GetLength())
            {
                throw new ArgumentOutOfRangeException("index", "The specified index must not be greater than or equal to the number of elements int the specified collection.");
            }

            if (count > collection.GetLength())
            {
                throw new ArgumentOutOfRangeException("count", "The specified count must not be greater than or equal to the number of elements int the specified collection.");
            }

            if (index + count > collection.GetLength())
            {
                throw new ArgumentException("The sum of the specified index and the specified count must not be greater or equal than the length of the specified collection.");
            }

            var resultCollection = new TSource[count];

            for (var i = index; i < index + count; i++)
            {
                resultCollection[i - index] = collection.ElementAt(i);
            }

            return resultCollection;
        }

        public static ICollection<T> TrimStart<T>(this ICollection<T> sequence, ICollection<T> trimSequence)
        {
            if (sequence.GetLength() < trimSequence.GetLength())
            {
                throw new InvalidOperationException("The eat sequence must not have more elements than the sequence itsself.");
            }

            foreach (var element in trimSequence)
            {
                var takenElement = sequence.Take(1).Single();
                sequence = sequence.Skip(1).ToArray();
                if (!takenElement.Equals(element))
                {
                    throw new InvalidOperationException("The element is not in the sequence.");
                }
            }

            return sequence;
        }

        /// <summary>
        /// Trims the sequence from behind based on an expected sequence.
        /// </summary>
        /// <param name="sequence">Source sequuence.</param>
        /// <param name="trimSequence">Expected sequence.</param>
        /// <typeparam name="TSource">Type of the array's elements.</typeparam>
        /// <returns>A new sequence that equals the source sequence minus the trim variable from behind.</returns>
        /// <exception cref="InvalidOperationException">If any element from behind does not equal the appropriate <param name="trimSequence"/> element.</exception>
        public static ICollection<TSource> TrimEnd<TSource>(this ICollection<TSource> sequence, TSource[] trimSequence)
        {
            return sequence.Reverse().ToArray().TrimStart(trimSequence.Reverse().ToArray()).Reverse().ToArray();
        }

        /// <summary>
        /// Extracts count from sequence.
        /// </summary>
        /// <param name="sequence">Sequence that will remain after skipping.</param>
        /// <param name="count">Number of elements to be skipped and extracted.</param>
        /// <param name="extracted">Extracted part of the sequence.</param>
        /// <typeparam name="T">Type of the elements in input sequence.</typeparam>
        /// <returns>The input sequence without the extracted part.</returns>
        public static ICollection<T> SkipOut<T>(this ICollection<T> sequence, int count, out ICollection<T> extracted)
        {
            extracted = sequence.Take(count).ToArray();

            return sequence.Skip(count).ToArray();
        }

        /// <summary>
        /// Inserts element into sequence at specified position.
        /// </summary>
        /// <param name="sequence">Sequence to insert the element.</param>
        /// <param name="element">Element to be inserted.</param>
        /// <param name="index">Index (position) of insertion.</param>
        /// <typeparam name="T">Type of the elements of the sequence.</typeparam>
        /// <returns>Sequence with inserted element on the index position.</returns>
        public static ICollection<T> InsertAt<T>(this ICollection<T> sequence, T element, int index)
        {
            var insertSequence = new[] {element};
            return InsertAt(sequence, insertSequence, index);
        }

        /// <summary>
        /// Inserts sequence into sequence at specified position.
        /// </summary>
        /// <param name="sequence">Sequence to insert the other sequence.</param>
        /// <param name="insertSequence">Sequence to be inserted.</param>
        /// <param name="index">Index (position) of insertion.</param>
        /// <typeparam name="T">Type of the elements in both sequences.</typeparam>
        /// <returns>Sequence with inserted sequence at the index.</returns>
        /// <exception cref="ArgumentOutOfRangeException">In case that the inserted sequence does not fit to the target sequence.</exception>
        public static ICollection<T> InsertAt<T>(this ICollection<T> sequence, ICollection<T> insertSequence, int index)
        {
            if (index >= sequence.GetLength())
            {
                throw new ArgumentOutOfRangeException(string.Format("The specified index {0} is out of range. The specified array is only {1} elements long.", index, sequence.GetLength()));
            }

            var result = new T[sequence.GetLength() + insertSequence.GetLength()];

            for (var i = 0; i < result.Length; i++)
            {
                if (i < index)
                {
                    result[i] = sequence.ElementAt(i);
                    continue;
                }

                if (i == index && insertSequence.GetLength() > 0)
                {
                    for (var j = 0; j < insertSequence.GetLength(); j++)
                    {
                        result[i + j] = insertSequence.ElementAt(j);
                    }

                    i += insertSequence.GetLength() - 1;
                    continue;
                }

                result[i] = sequence.ElementAt(i - insertSequence.GetLength());
            }

            return result;
        }

        public static ICollection<T> ReplaceWhere<T>(this ICollection<T> sequence, Func<T, bool> matchFunc, ICollection<T> replacementSequence)
        {
            var result = new List<T>();
            foreach (var current in sequence)
            {
                if (matchFunc(current))
                {
                    // Match-> Replace

                    result.AddRange(replacementSequence);
                }
                else
                {
                    // No Match-> Copy
                    result.Add(current);
                }
            }
            return result.ToArray();
        }
        /// <summary>
        /// Replaces every occurrence of the <param name="searchSequence"/> with the <param name="replacementSequence"/>.
        /// </summary>
        /// <typeparam name="T">Type of the elements in both collections (search and replacement).</typeparam>
        /// <param name="sequence">Sequence to replace eleemnts in.</param>
        /// <param name="searchSequence">Elements that shall be replaced.</param>
        /// <param name="replacementSequence">Elements that replace the searched elements.</param>
        /// <returns>A copy of the input sequence with replaced elements.</returns>
        public static ICollection<T> ReplaceSequence<T>(this ICollection<T> sequence, ICollection<T> searchSequence, ICollection<T> replacementSequence) where T : IComparable
        {
            var result = new List<T>();

            // loop through every element of the source sequence.
            for (int i = 0; i < sequence.GetLength(); i++)
            {
                if (searchSequence.GetLength() > 0 && (searchSequence.GetLength() + i) <= sequence.GetLength() && (sequence.Slice(i, searchSequence.GetLength()).SequenceEqual(searchSequence)))
                {
                    result.AddRange(replacementSequence);
                    i += searchSequence.GetLength() - 1;
                }
                else
                {
                    result.Add(sequence.ElementAt(i));
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Search the first occurence of an array of bytes in the specified byte array.
        /// </summary>
        /// <param name="sequence">The array of bytes to search.</param>
        /// <param name="searchCollection">The array of bytes to be searched.</param>
        /// <returns>Returns index of bytes or -1 if the bytes are not found. </returns>
        public static int FirstIndexOfCollection<T>(this ICollection<T> sequence, ICollection<T> searchCollection)
        {
            int matchIndex = -1;

            for (int i = 0; i < sequence.GetLength(); i++)
            {
                if ((searchCollection.GetLength() + i) <= sequence.GetLength() && (sequence.Slice(i, searchCollection.GetLength()).SequenceEqual(searchCollection)))
                {
                    matchIndex = i;
                    break;
                }
            }

            return matchIndex;
        }
    }
}
