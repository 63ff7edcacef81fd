/*
 * Declares the COM interface for a Windows Script Host shortcut object, which lets managed code
 * fill in the fields of a .lnk file and write it to disk. Each member is reached through its
 * dispatch ID, and its strings are marshalled as BSTRs.
 */
namespace IWshRuntimeLibrary
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// With TypeIdentifier, this interface is matched by its GUID to the interop type embedded from
    /// the script host library. Callers get instances by casting the result of
    /// WshShell.CreateShortcut.
    /// </summary>
    [ComImport, TypeIdentifier, Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B"), DefaultMember("FullName")]
    public interface IWshShortcut
    {
        /// <summary>
        /// This property is read-only and returns the shortcut's file path. It is also the
        /// interface's default member.
        /// </summary>
        [DispId(0)]
        string FullName { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(0x3e8)]
        string Arguments { [DispId(0x3e8), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x3e8), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(0x3e9)]
        string Description { [DispId(0x3e9), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x3e9), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(0x3ed)]
        string TargetPath { [DispId(0x3ed), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x3ed), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(0x3ef)]
        string WorkingDirectory { [DispId(0x3ef), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x3ef), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// Property assignments change only the in-memory object. Nothing is written to the .lnk
        /// file until Save runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x7d1)]
        void Save();
    }
}
