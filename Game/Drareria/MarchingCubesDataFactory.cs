/*
 * Callers pop working data before a march and push it back afterwards. pop builds a new object
 * when its stack is empty, and push files each object by its runtime type.
 */
using System.Collections.Generic;

namespace Drareria
{
    /// <summary>
    /// A thread-safe pool of working data, so repeated marches reuse their grids. pop&lt;byte&gt; gives a
    /// MarchingCubesByte, any other type the float data.
    /// </summary>
    public class MarchingCubesDataFactory
    {
        public static readonly MarchingCubesDataFactory Instance = new MarchingCubesDataFactory();

        readonly Stack<MarchingCubesData> floats = new Stack<MarchingCubesData>();
        readonly Stack<MarchingCubesData> bytes = new Stack<MarchingCubesData>();

        MarchingCubesDataFactory()
        {
        }

        public MarchingCubesData pop()
        {
            return pop<float>();
        }

        public MarchingCubesData pop<T>()
        {
            bool isByte = typeof(T) == typeof(byte);
            // Only the stack access is locked, and a new object is constructed after the lock is
            // released.
            lock (this)
            {
                Stack<MarchingCubesData> pool = isByte ? bytes : floats;
                if (pool.Count > 0)
                {
                    return pool.Pop();
                }
            }
            return isByte ? new MarchingCubesByte() : new MarchingCubesData();
        }

        /// <summary>
        /// A MarchingCubesByte goes back on the byte stack whatever type argument popped it, and
        /// neither stack has a size limit.
        /// </summary>
        public void push(MarchingCubesData mcd)
        {
            lock (this)
            {
                (mcd is MarchingCubesByte ? bytes : floats).Push(mcd);
            }
        }
    }
}
