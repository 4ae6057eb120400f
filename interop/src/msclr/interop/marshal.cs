using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace msclr.interop
{
    internal class context_node_base
    {
        public context_node_base()
        {
        }

        /// <summary>
        /// Marks these nodes as needing a marshal_context, which owns their lifetime.
        /// </summary>
        public static bool _Needs_Context = true;
    }

    internal partial class marshal_context : IDisposable
    {
        /// <summary>
        /// Holds every native buffer handed out, so pointers from MarshalFromString stay valid only
        /// until this context is disposed.
        /// </summary>
        internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

        public marshal_context()
        {
        }

        /// <summary>
        /// The returned pointer is owned by the context; callers must not free it or keep it past
        /// disposal.
        /// </summary>
        public unsafe char* MarshalFromString(string _from)
        {
            return MarshalHelper.marshal_as(_from, _clean_up_list);
        }

        private void DisposeCleanUpList()
        {
            // Items that are not IDisposable are skipped; the list is cleared, so a second Dispose
            // releases nothing.
            foreach (object item in _clean_up_list)
            {
                IDisposable disposable = item as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            _clean_up_list.Clear();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeCleanUpList();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public partial class MarshalHelper
        {
            public MarshalHelper()
            {
            }

            /// <summary>
            /// The copy joins the clean-up list; a null string gives a null pointer.
            /// </summary>
            public static unsafe char* marshal_as(string _from_object, LinkedList<object> _clean_up_list)
            {
                char* _ret = null;
                _clean_up_list.AddLast(new UnmanagedUnicodeString(&_ret, _from_object));
                return _ret;
            }
        }
    }

    internal static class NativeMethods
    {
        /// <summary>
        /// Native delete of a buffer from the global heap.
        /// </summary>
        public static unsafe void Delete(void* _ptr)
        {
            Marshal.FreeHGlobal((IntPtr)_ptr);
        }
    }

    internal class NativeAnsiString : context_node_base, IDisposable
    {
        private unsafe sbyte* _ptr;

        /// <summary>
        /// Dispose and finalize release the same way; the null check covers a pointer that was
        /// never assigned or was already released.
        /// </summary>
        private unsafe void ReleaseOnDispose()
        {
            if (_ptr != null)
            {
                NativeMethods.Delete(_ptr);
                _ptr = null;
            }
        }

        private unsafe void ReleaseOnFinalize()
        {
            if (_ptr != null)
            {
                NativeMethods.Delete(_ptr);
            }
        }

        ~NativeAnsiString()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseOnDispose();
            }
            else
            {
                ReleaseOnFinalize();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal class UnmanagedUnicodeString : context_node_base, IDisposable
    {
        private IntPtr _ip;

        /// <summary>
        /// Copies the string into a global heap buffer as UTF-16 with a terminating null, and
        /// writes its address to the caller's pointer.
        /// </summary>
        public unsafe UnmanagedUnicodeString(char** _to_object, string _from_object)
        {
            _ip = Marshal.StringToHGlobalUni(_from_object);
            *_to_object = (char*)_ip.ToPointer();
        }

        private void ReleaseOnDispose()
        {
            // IntPtr.Zero means nothing was allocated, which StringToHGlobalUni returns for a null
            // string, or that a first Dispose already released it.
            if (_ip != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(_ip);
                _ip = IntPtr.Zero;
            }
        }

        private void ReleaseOnFinalize()
        {
            if (_ip != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(_ip);
            }
        }

        ~UnmanagedUnicodeString()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseOnDispose();
            }
            else
            {
                ReleaseOnFinalize();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
