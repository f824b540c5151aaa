/*
 * Connects native callers to managed machining objects and holds the runtime support that a mixed
 * native and managed module needs. A native handle such as malMachiningWizard or malTool is an
 * 8-byte slot that points at a ManagedMachiningWizard or ManagedTool. That object's own first 8
 * bytes hold a GCHandle to the managed MachiningWizard or MillingTool, and the Wizard*, Tool* and
 * Managed* methods walk this chain to forward each call. Container helpers find an element by
 * reading a base pointer from a vector's first 8 bytes and adding position times element size. The
 * allocators cap counts so that a count times its element size cannot wrap a ulong. Module
 * start-up and shutdown share the counter cor, the progress and flag fields, a monitor-based lock
 * and two exit-callback lists whose pointers are stored encoded.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;

internal partial class Module1
{
	/// <summary>
	/// [FixedAddressValueType] keeps each of these statics at one address for the life of the
	/// module, so native code may hold pointers to them. OnDomainUnload changes this field from 0
	/// to 1 with Interlocked.Exchange, so only the first unload notification runs the exit
	/// callbacks. ResetUnloadHandled sets it back to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int unloadHandled;

	/// <summary>
	/// ResetVtableProgress puts this back to b.Progress.Forward.
	/// </summary>
	[FixedAddressValueType]
	internal static b.Progress vtableProgress;

	/// <summary>
	/// ResetNativeProgress puts this back to b.Progress.Forward.
	/// </summary>
	[FixedAddressValueType]
	internal static b.Progress nativeProgress;

	/// <summary>
	/// OnDomainUnload ignores unload events while this is 0, so the exit callbacks cannot run for a
	/// domain that never got this far. ResetDomainInitialized writes 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int domainInitialized;

	/// <summary>
	/// ResetEntryFlag sets this back to false.
	/// </summary>
	[FixedAddressValueType]
	internal static bool entryFlag;

	/// <summary>
	/// ResetProcessProgress and ResetDomainProgress put this field and domainProgress back to
	/// b.Progress.Forward.
	/// </summary>
	[FixedAddressValueType]
	internal static b.Progress processProgress;

	[FixedAddressValueType]
	internal static b.Progress domainProgress;

	/// <summary>
	/// Marks the end of the filled part of the per-domain exit list. _initatexit_app_domain makes
	/// it equal to the begin pointer, which means the list is empty, and both hold the
	/// EncodePointer form of the address rather than the raw address.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// Raw value of a GCHandle for the lock object. GetLockHandle turns it back into a GCHandle
	/// only when it is non-null. SetLockObject clears it before it passes the new object to ewl.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static void* lockObjectHandle;

	/// <summary>
	/// Counts InitializeLock calls that no TerminateLock has matched yet. AddLockRef restarts it at
	/// 0 whenever it creates a new lock object, and ReleaseLockRef calls ewn when it drops to 0.
	/// The increments and decrements are plain arithmetic, not Interlocked operations.
	/// </summary>
	[FixedAddressValueType]
	internal static int lockRefCount;

	/// <summary>
	/// Capacity of the per-domain exit list, counted in entries. _initatexit_app_domain allocates
	/// 256 bytes and stores 32 here, which is 256 divided by the 8 bytes of one function pointer.
	/// </summary>
	[FixedAddressValueType]
	internal static ulong __exit_list_size_app_domain;

	/// <summary>
	/// Start of the per-domain exit list, stored in encoded form. Code that reads it must pass it
	/// through DecodePointer before it dereferences it.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitbegin_app_domain;

	/// <summary>
	/// kernel32 pair. EncodePointer scrambles a pointer with a per-process secret, and
	/// DecodePointer reverses that. The exit-list initialisers store only encoded addresses, so a
	/// raw read of crf or __onexitbegin_app_domain does not give a usable pointer.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
	[SuppressUnmanagedCodeSecurity]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	public unsafe static extern void* DecodePointer(void* _Ptr);

	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	[SuppressUnmanagedCodeSecurity]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	public unsafe static extern void* EncodePointer(void* _Ptr);

	/// <summary>
	/// From here down, the class declares cdecl unmanaged entry points. Most of them take raw
	/// pointers to native C++ runtime objects such as streams, stream buffers, locales, C files and
	/// exception records.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ThrowError(sbyte* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _invalid_parameter_noinfo_noreturn();

	/// <summary>
	/// Native byte allocator. AllocateBytes uses it, and so does the branch for blocks smaller than
	/// 4096 bytes in every Allocate* helper below.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* @new(ulong p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void __ExceptionPtrCopy(void* p0, void* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void __ExceptionPtrDestroy(void* p0);

	/// <summary>
	/// Sized release that takes both a pointer and a byte count. The one-argument FreeMemory
	/// further down is a separate entry point, and FreeCharBuffer uses that one.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void FreeMemory(void* p0, ulong p1);

	/// <summary>
	/// Sized delete. The ScalarDelete and holder methods pass it the exact byte size of the object
	/// they release: 40 for a ManagedTool or ManagedMachiningWizard, 104 for a malMaterial, 24 for
	/// a double vector and 16 for a facet node.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void delete(void* p0, ulong p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void __std_exception_destroy(__std_exception_data* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern short _dtest(double* p0);

	/// <summary>
	/// MoveChars calls this. The count is in bytes, and as with C memmove the source and
	/// destination ranges may overlap.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* memmove(void* p0, void* p1, ulong p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern _Cvtvec* GetCvtVec(std._Locinfo* p0, _Cvtvec* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern ushort* GetLocaleDays(std._Locinfo* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern ushort* GetLocaleMonths(std._Locinfo* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern ulong GetLocaleId(std.locale.id* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool CodecvtAlwaysNoconv(std.codecvt_base* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool StreamGood(std.ios_base* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool StreamFail(std.ios_base* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int GetStreamFlags(std.ios_base* p0);

	/// <summary>
	/// Takes a stream, a flag value and a mask. ApplyFixed is the caller in this class.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int SetStreamFlags(std.ios_base* p0, int p1, int p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long StreamPrecision(std.ios_base* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long StreamPrecision(std.ios_base* p0, long p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern std.locale* GetStreamLocale(std.ios_base* p0, std.locale* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern std.dz* StreamInsert(std.dz* p0, double p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern std.dz* StreamInsert(std.dz* p0, ulong p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern std.dz* StreamInsert(std.dz* p0, uint p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern std.dz* StreamInsert(std.dz* p0, int p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void StreamFinishOutput(std.dz* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void StreamBaseDestroy(std.eb* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long StreamBufRead(std.ej* p0, sbyte* p1, long p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long StreamBufWrite(std.ej* p0, sbyte* p1, long p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void DestroyStreamBuffer(std.ej* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern std.dz* ConstructOutputStream(std.dz* p0, std.ej* p1, [MarshalAs(UnmanagedType.U1)] bool p2, int p3);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern std.eb* GetTiedStream(std.eb* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern sbyte GetFill(std.eb* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern std.ej* GetStreamBuffer(std.eb* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void SetStreamState(std.eb* p0, int p1, [MarshalAs(UnmanagedType.U1)] bool p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long BufferAvailable(std.ej* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern sbyte* BufferGetPointer(std.ej* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void SetBufferPointers(std.ej* p0, sbyte* p1, sbyte* p2, sbyte* p3);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void BumpGetPointer(std.ej* p0, int p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long BufferPutAvailable(std.ej* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern sbyte* GetBufferStart(std.ej* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern sbyte* GetBufferEnd(std.ej* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern sbyte* GetPutBase(std.ej* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void SetPutPointers(std.ej* p0, sbyte* p1, sbyte* p2, sbyte* p3);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void BumpPutPointer(std.ej* p0, int p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern sbyte* GetPutPointer(std.ej* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern sbyte* GetPutEnd(std.ej* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern sbyte* GetReadPointer(std.ej* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern sbyte* GetReadEnd(std.ej* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int CodecvtIn(std.ek* p0, _Mbstatet* p1, sbyte* p2, sbyte* p3, sbyte** p4, sbyte* p5, sbyte* p6, sbyte** p7);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int CodecvtOut(std.ek* p0, _Mbstatet* p1, sbyte* p2, sbyte* p3, sbyte** p4, sbyte* p5, sbyte* p6, sbyte** p7);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern std.dz* FlushStream(std.dz* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void DestroyOutputStream(std.dz* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern std.dz* GetTieOutput(std.eb* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void InitStreamBuffer(std.ej* p0, sbyte** p1, sbyte** p2, int* p3, sbyte** p4, sbyte** p5, int* p6);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void InitStreamBuffer(std.ej* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void SetBufferPointers(std.ej* p0, sbyte* p1, sbyte* p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern std.ej* ConstructStreamBuffer(std.ej* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int CodecvtUnshift(std.ek* p0, _Mbstatet* p1, sbyte* p2, sbyte* p3, sbyte** p4);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern sbyte WidenChar(std.eb* p0, sbyte p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern sbyte* GetReadBase(std.ej* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int PutBackChar(std.ej* p0, sbyte p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern std.locale* GetBufferLocale(std.ej* p0, std.locale* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern std.cb* PutTime(std.kz* p0, std.cb* p1, std.cb p2, std.ios_base* p3, sbyte p4, tm* p5, sbyte* p6, sbyte* p7);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern std.dz* PutChar(std.dz* p0, sbyte p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long WriteChars(std.ej* p0, sbyte* p1, long p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern ulong GetCodecvtFacet(std.locale.facet** p0, std.locale* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern ulong GetTimeFacet(std.locale.facet** p0, std.locale* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern _iobuf* OpenFile(sbyte* p0, int p1, int p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int fclose(_iobuf* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int _get_stream_buffer_pointers(_iobuf* p0, sbyte*** p1, sbyte*** p2, int** p3);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern bool CheckState();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void _lock_file(_iobuf* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void _unlock_file(_iobuf* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern ulong fread(void* p0, ulong p1, ulong p2, _iobuf* p3);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern ulong fwrite(void* p0, ulong p1, ulong p2, _iobuf* p3);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int fgetpos(_iobuf* p0, long* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int _fseeki64(_iobuf* p0, long p1, int p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int fsetpos(_iobuf* p0, long* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int setvbuf(_iobuf* p0, sbyte* p1, int p2, ulong p3);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int fflush(_iobuf* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int getchar();

	/// <summary>
	/// Allocation entry point used by ConstructCharBuffer. Memory taken here is returned through
	/// the one-argument FreeMemory in FreeCharBuffer.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* AllocateMemory(ulong p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void __CxxUnregisterExceptionObject(void* p0, int p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int __CxxQueryExceptionSize();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int __CxxDetectRethrow(void* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int __CxxRegisterExceptionObject(void* p0, void* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern std.mt* ConstructDuration(std.mt* p0, long p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void _Thrd_sleep(xtime* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int ungetc(int p0, _iobuf* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int fputc(int p0, _iobuf* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int fgetc(_iobuf* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ThrowOutOfRange(sbyte* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern long _Query_perf_counter();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern long _Query_perf_frequency();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern long _Xtime_get_ticks();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void FreeMemory(void* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void ThrowBadAlloc();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* calloc(ulong p0, ulong p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int _Mbrtowc(char* p0, sbyte* p1, ulong p2, _Mbstatet* p3, _Cvtvec* p4);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern std.locale._Locimp* GetGlobalLocale();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long _time64(long* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern tm* _localtime64(long* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ReleaseLock(std._Lockit* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern std._Lockit* AcquireLock(std._Lockit* p0, int p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* DestroyTriangle(malVirtualMachining.malTriangle* p0, uint p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int WideCharToMultiByte(uint p0, uint p1, char* p2, int p3, sbyte* p4, int p5, sbyte* p6, int* p7);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* _getFiberPtrId();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _cexit();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void Sleep(uint p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void abort();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void __security_init_cookie();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void** __current_exception_context();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void terminate();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void** __current_exception();

	/// <summary>
	/// Placement form. Nothing is allocated, _Size is ignored and the caller gets back the storage
	/// address it passed in, so construction happens in memory the caller already owns.
	/// </summary>
	internal unsafe static void* @new(ulong _Size, void* _Where)
	{
		return _Where;
	}

	/// <summary>
	/// Limit reported for stream sizes: long.MaxValue, that is 9223372036854775807.
	/// </summary>
	internal static long MaxStreamSize()
	{
		return long.MaxValue;
	}

	/// <summary>
	/// Releases whatever exception record i refers to through __ExceptionPtrDestroy. The slot i
	/// itself is not freed.
	/// </summary>
	internal unsafe static void DestroyExceptionPtr(std.exception_ptr* i)
	{
		__ExceptionPtrDestroy(i);
	}

	/// <summary>
	/// Copies _Rhs into i through __ExceptionPtrCopy and returns i, so the call can be used like an
	/// assignment expression.
	/// </summary>
	[SpecialName]
	internal unsafe static std.exception_ptr* CopyExceptionPtr(std.exception_ptr* i, std.exception_ptr* _Rhs)
	{
		__ExceptionPtrCopy(i, _Rhs);
		return i;
	}

	internal unsafe static void* AllocateBytes(ulong _Bytes)
	{
		return @new(_Bytes);
	}

	internal static ulong PassLength(ulong _Len)
	{
		return _Len;
	}

	internal unsafe static void ContainerBaseNoop(std._Container_base0* i)
	{
	}

	internal unsafe static void SwapContainerBase(std._Container_base0* i, std._Container_base0* A_0)
	{
	}

	internal unsafe static void AllocContainerProxy(std._Container_base0* i, std._Fake_allocator* A_0)
	{
	}

	/// <summary>
	/// Copies only the first 8 bytes of _Right into i, then returns i for chaining.
	/// </summary>
	internal unsafe static std._Iterator_base12* CopyIteratorBase(std._Iterator_base12* i, std._Iterator_base12* _Right)
	{
		*(long*)i = *(long*)_Right;
		return i;
	}

	internal unsafe static std._Fake_proxy_ptr_impl* ConstructFakeProxy(std._Fake_proxy_ptr_impl* i, std._Fake_allocator* A_0, std._Container_base0* A_1)
	{
		return i;
	}

	internal unsafe static void DestroyFakeProxy(std._Fake_proxy_ptr_impl* i)
	{
	}

	internal unsafe static void DestroyStringValue(std.ev* i)
	{
	}

	internal unsafe static void DestroyStringStorage(std.ez* i)
	{
	}

	/// <summary>
	/// Returns the string's own address reinterpreted as its allocator, with no offset. Every
	/// *Allocator accessor in this class follows the same pattern, so the allocator and its
	/// container share one address.
	/// </summary>
	internal unsafe static std.fd* GetStringAllocator(std.dk* i)
	{
		return (std.fd*)(void*)i;
	}

	internal unsafe static std.fd* GetStringAllocatorConst(std.dk* i)
	{
		return (std.fd*)(void*)i;
	}

	internal unsafe static void DestroyStringBuffer(std.ez._Bxty* i)
	{
	}

	internal unsafe static std.fd* CopyCharAllocator(std.fd* i, std.fd* _Al)
	{
		return i;
	}

	/// <summary>
	/// Compares the values that the two pointers reference, not the pointers, and returns a pointer
	/// to the larger value. On a tie _Left wins: with 7 and 7 the result is _Left, and with 3 and 7
	/// it is _Right.
	/// </summary>
	internal unsafe static ulong* MaxOf(ulong* _Left, ulong* _Right)
	{
		ulong* i;
		if (*(ulong*)_Left >= *(ulong*)_Right)
		{
			i = _Left;
		}
		else
		{
			i = _Right;
		}
		return i;
	}

	internal unsafe static std.fd* GetValueAllocator(std.ev* i)
	{
		return (std.fd*)(void*)i;
	}

	internal unsafe static std.fd* GetValueAllocatorConst(std.ev* i)
	{
		return (std.fd*)(void*)i;
	}

	internal unsafe static void SwapStringData(std.dk* i, std.dk* _Right)
	{
	}

	internal unsafe static ulong StringMaxSize(std.dk* i)
	{
		return long.MaxValue;
	}

	internal unsafe static sbyte* AllocateChars(std.fd* i, ulong _Count)
	{
		void* result;
		if (_Count >= 4096)
		{
			result = cxa(_Count);
		}
		else if (_Count != 0)
		{
			result = @new(_Count);
		}
		else
		{
			result = null;
		}
		return (sbyte*)result;
	}

	internal unsafe static void AssignChar(sbyte* _Left, sbyte* _Right)
	{
		*_Left = *_Right;
	}

	/// <summary>
	/// Copies _Count bytes from _First2 to _First1 with memmove, so the ranges may overlap, and
	/// returns the destination.
	/// </summary>
	internal unsafe static sbyte* MoveChars(sbyte* _First1, sbyte* _First2, ulong _Count)
	{
		memmove(_First1, _First2, _Count);
		return _First1;
	}

	/// <summary>
	/// Reports ulong.MaxValue, while StringMaxSize reports long.MaxValue. The two limits differ by
	/// roughly a factor of two and are not interchangeable.
	/// </summary>
	internal unsafe static ulong CharAllocatorMaxSize(std.fd* A_0)
	{
		return ulong.MaxValue;
	}

	internal unsafe static std.dk* ForwardString(std.dk* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Returns a pointer to the smaller referenced value. The test is _Right &gt;= _Left, so a tie
	/// also returns _Left: with 4 and 4 the result is _Left, and with 9 and 4 it is _Right.
	/// </summary>
	internal unsafe static ulong* MinOf(ulong* _Left, ulong* _Right)
	{
		ulong* i;
		if (*(ulong*)_Right >= *(ulong*)_Left)
		{
			i = _Left;
		}
		else
		{
			i = _Right;
		}
		return i;
	}

	internal unsafe static std.fd* ForwardCharAllocator(std.fd* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void DestroyCharPointer(sbyte** _Obj)
	{
	}

	/// <summary>
	/// Destination comes first: the 8-byte pointer value stored at i is written into _Obj.
	/// AssignCharPointer below does exactly the same.
	/// </summary>
	internal unsafe static void ConstructCharPointer(sbyte** _Obj, sbyte** i)
	{
		*(long*)_Obj = *(long*)i;
	}

	internal unsafe static sbyte* UnfancyChars(sbyte* _Ptr)
	{
		return _Ptr;
	}

	internal unsafe static void AssignCharPointer(sbyte** _Obj, sbyte** i)
	{
		*(long*)_Obj = *(long*)i;
	}

	internal unsafe static std.ez* StringValueAddress(std.ez* _Val)
	{
		return _Val;
	}

	internal unsafe static std.ez* StringValueAddressConst(std.ez* _Val)
	{
		return _Val;
	}

	internal static ulong PassCount(ulong _Count)
	{
		return _Count;
	}

	internal unsafe static void* AllocateBlock(ulong _Bytes)
	{
		if (_Bytes >= 4096)
		{
			return cxa(_Bytes);
		}
		if (_Bytes != 0)
		{
			return @new(_Bytes);
		}
		return null;
	}

	internal unsafe static std.fd* CharAllocatorSelf(std.fd* i)
	{
		return i;
	}

	/// <summary>
	/// Zeroes the first 8 bytes of the buffer and leaves any later bytes as they were.
	/// </summary>
	internal unsafe static std.ez._Bxty* ConstructStringBuffer(std.ez._Bxty* i)
	{
		*(long*)i = 0L;
		return i;
	}

	internal unsafe static std.fd* MoveCharAllocator(std.fd* _Arg)
	{
		return _Arg;
	}

	internal unsafe static sbyte** CharPointerAddress(sbyte** _Val)
	{
		return _Val;
	}

	internal unsafe static void* CharPointerAsVoid(sbyte** _It)
	{
		return _It;
	}

	internal unsafe static sbyte** ForwardCharPointer(sbyte** _Arg)
	{
		return _Arg;
	}

	internal unsafe static sbyte** MoveCharPointer(sbyte** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Returns true for any two arguments, so code that compares these allocators always treats
	/// them as interchangeable.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CharAllocatorsEqual(std.fd* _Lhs, std.fd* _Rhs)
	{
		return true;
	}

	internal unsafe static std.fd* PassCharAllocator(std.fd* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void* @new(ulong __unnamed000, void* _Where, c.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	/// <summary>
	/// Math.Abs: -2.5 gives 2.5, and NaN stays NaN.
	/// </summary>
	internal static double abs(double _Xx)
	{
		return Math.Abs(_Xx);
	}

	/// <summary>
	/// _localtime64 turns the 64-bit time at _Time into local calendar fields. The tm pointer it
	/// returns comes from the C runtime, not from storage this method owns.
	/// </summary>
	internal unsafe static tm* LocalTime(long* _Time)
	{
		return _localtime64(_Time);
	}

	/// <summary>
	/// _time64 returns the current time, and also stores it at _Time when that pointer is not null.
	/// </summary>
	internal unsafe static long CurrentTime(long* _Time)
	{
		return _time64(_Time);
	}

	internal unsafe static void DestroyRefCountBase(std._Ref_count_base* i)
	{
	}

	/// <summary>
	/// Returns null for every type_info, so no deleter is ever found through this base.
	/// </summary>
	internal unsafe static void* GetDeleter(std._Ref_count_base* i, type_info* A_0)
	{
		return null;
	}

	/// <summary>
	/// Passes 8192 as the flag value and 12288 as the mask to SetStreamFlags, then returns the same
	/// stream for chaining. 12288 is 8192 plus 4096, so the mask covers one bit more than the value
	/// sets.
	/// </summary>
	internal unsafe static std.ios_base* ApplyFixed(std.ios_base* _Iosbase)
	{
		SetStreamFlags(_Iosbase, 8192, 12288);
		return _Iosbase;
	}

	/// <summary>
	/// fgetc returns -1 at end of file or on error. In that case the method returns false and
	/// leaves *_Byte untouched. Otherwise the low 8 bits are stored, so a read value of 200 lands
	/// in the sbyte as -56.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ReadByte(sbyte* _Byte, _iobuf* _File)
	{
		int num = fgetc(_File);
		if (num == -1)
		{
			return false;
		}
		*_Byte = (sbyte)num;
		return true;
	}

	/// <summary>
	/// Returns true whenever fputc reports anything other than -1, its failure value.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool WriteByte(sbyte _Byte, _iobuf* _File)
	{
		int num;
		if (fputc(_Byte, _File) == -1)
		{
			num = 0;
		}
		else
		{
			num = 1;
		}
		return (byte)num != 0;
	}

	/// <summary>
	/// Casts the char through byte before widening it. A 0xFF byte is therefore pushed back as 255
	/// rather than -1, which ungetc treats as end of file.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool UngetByte(sbyte* _Byte, _iobuf* _File)
	{
		int num;
		if (ungetc((byte)(*_Byte), _File) == -1)
		{
			num = 0;
		}
		else
		{
			num = 1;
		}
		return (byte)num != 0;
	}

	/// <summary>
	/// Returns i without reading anything from A_0, so the target keeps its current contents.
	/// </summary>
	[SpecialName]
	internal unsafe static std.ka* AssignTuple(std.ka* i, std.ka* A_0)
	{
		return i;
	}

	/// <summary>
	/// Queues cyn with _atexit_m so that it runs during exit processing. RegisterFacetTidy does the
	/// same for ewh.
	/// </summary>
	internal unsafe static void RegisterStaticCleanup()
	{
		_atexit_m((delegate*<void>)(&cyn));
	}

	internal unsafe static void DestroyZoneVector(std.kg* i)
	{
		dch(i);
	}

	internal unsafe static void DestroyEngagementVector(std.kh* i)
	{
		dci(i);
	}

	/// <summary>
	/// Reads the first-element pointer from the vector's first 8 bytes and steps _Pos elements of
	/// 160 bytes each: position 3 is the base plus 480. There is no bounds check, so _Pos must be
	/// below the vector's size.
	/// </summary>
	internal unsafe static malVirtualMachining.malCNCMove* MoveAt(std.ki* i, ulong _Pos)
	{
		return (malVirtualMachining.malCNCMove*)(_Pos * 160 + (ulong)(*(long*)i));
	}

	internal unsafe static void DestroyMoveVector(std.ki* i)
	{
		dcj(i);
	}

	internal unsafe static void DestroyStringVector(std.kj* i)
	{
		dck(i);
	}

	internal unsafe static void DestroyDoubleVector(std.kk* i)
	{
		dcp(i);
	}

	internal unsafe static std.kl* DoubleAllocatorSelf(std.kl* i)
	{
		return i;
	}

	/// <summary>
	/// The vector's first 8 bytes are the pointer to its first material. An empty vector gives
	/// whatever is stored there, which may be null.
	/// </summary>
	internal unsafe static malVirtualMachining.malMaterial* MaterialData(std.km* i)
	{
		return (malVirtualMachining.malMaterial*)(*(long*)i);
	}

	internal unsafe static void DestroyMaterialVector(std.km* i)
	{
		dcq(i);
	}

	/// <summary>
	/// Keeps only the low 8 bits: 321 becomes 65, and -1 stays -1.
	/// </summary>
	internal unsafe static sbyte MetaToChar(int* _Meta)
	{
		return (sbyte)(*_Meta);
	}

	/// <summary>
	/// Each cut-data element is 120 bytes, so position 2 lies at the base plus 240. There is no
	/// bounds check.
	/// </summary>
	internal unsafe static malVirtualMachining.malCutDataOptOutput* CutDataAt(std.kp* i, ulong _Pos)
	{
		return (malVirtualMachining.malCutDataOptOutput*)(_Pos * 120 + (ulong)(*(long*)i));
	}

	internal unsafe static malVirtualMachining.malCutDataOptOutput* CutDataPointer(std.kp* i)
	{
		return (malVirtualMachining.malCutDataOptOutput*)(*(long*)i);
	}

	internal unsafe static void DestroyCutDataVector(std.kp* i)
	{
		dda(i);
	}

	/// <summary>
	/// The shared-pointer object stores the handler address in its first 8 bytes.
	/// GetProgressHandlerUnique reads the unique-pointer form the same way.
	/// </summary>
	internal unsafe static ProgressHandlerTest* GetProgressHandlerShared(std.kc* i)
	{
		return (ProgressHandlerTest*)(*(long*)i);
	}

	internal unsafe static void DestroyPairVector(std.kq* i)
	{
		dde(i);
	}

	internal unsafe static void DestroyPowerTorqueVector(std.kr* i)
	{
		ddf(i);
	}

	internal unsafe static std.ks* PowerTorqueAllocatorSelf(std.ks* i)
	{
		return i;
	}

	/// <summary>
	/// Each chrono duration here is a single 64-bit count held in its first 8 bytes, so these
	/// accessors only read that value.
	/// </summary>
	internal unsafe static long MicrosecondsCount(std.chrono.kt* i)
	{
		return *(long*)i;
	}

	internal unsafe static long SecondsCount(std.chrono.kv* i)
	{
		return *(long*)i;
	}

	/// <summary>
	/// Does nothing when source and target are the same string. Otherwise cva runs on the target
	/// before cvh receives _Right, and the target is returned for chaining.
	/// </summary>
	internal unsafe static std.dk* MoveAssignString(std.dk* i, std.dk* _Right)
	{
		if (i != _Right)
		{
			cva(i);
			cvh(i, _Right);
		}
		return i;
	}

	internal unsafe static void DestroyWideStringValue(std.eu* i)
	{
	}

	internal unsafe static void DestroyWideString(std.ey* i)
	{
	}

	/// <summary>
	/// Looks only at the first byte of the iterator; any nonzero value reports failure.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IteratorFailed(std.cb* i)
	{
		return *(byte*)i != 0;
	}

	internal unsafe static sbyte* ForwardChars(sbyte* _Val)
	{
		return _Val;
	}

	internal unsafe static malVirtualMachining.malPowerTorqueData* PowerTorqueData(std.ix* i)
	{
		return (malVirtualMachining.malPowerTorqueData*)(*(long*)i);
	}

	internal unsafe static double* DoubleData(std.iw* i)
	{
		return (double*)(*(long*)i);
	}

	internal unsafe static std.fc* GetWideAllocator(std.dl* i)
	{
		return (std.fc*)(void*)i;
	}

	internal unsafe static void DestroyWideBuffer(std.ey._Bxty* i)
	{
	}

	internal unsafe static std.fd* SelectAllocator(std.dk* i, std.fd* j)
	{
		return j;
	}

	/// <summary>
	/// Runs the same two steps as MoveAssignString, cva then cvh, but without the same-object
	/// check.
	/// </summary>
	internal unsafe static void MoveAssignStringEqual(std.dk* i, std.dk* _Right, std._Equal_allocators __unnamed001)
	{
		cva(i);
		cvh(i, _Right);
	}

	/// <summary>
	/// The end-of-file marker, -1. NotEof, ReadByte, WriteByte and UngetByte all test against this
	/// value.
	/// </summary>
	internal static int EndOfFile()
	{
		return -1;
	}

	/// <summary>
	/// Maps the end-of-file value -1 to 0 and returns any other value unchanged, so the result is
	/// never -1: -1 gives 0 and 65 gives 65.
	/// </summary>
	internal unsafe static int NotEof(int* _Meta)
	{
		int num = *_Meta;
		int result;
		if (num == -1)
		{
			result = 0;
		}
		else
		{
			result = num;
		}
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IntsEqual(int* _Left, int* _Right)
	{
		return (byte)((*_Left == *_Right) ? 1 : 0) != 0;
	}

	/// <summary>
	/// Widens through byte so that negative chars come out as 128 to 255. A char of -1 becomes 255,
	/// which cannot be confused with EndOfFile.
	/// </summary>
	internal unsafe static int CharToInt(sbyte* _Ch)
	{
		return (byte)(*_Ch);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CharsEqual(sbyte* _Left, sbyte* _Right)
	{
		return (byte)((*_Left == *_Right) ? 1 : 0) != 0;
	}

	internal unsafe static std.lr* ZoneAllocator(std.kg* i)
	{
		return (std.lr*)(void*)i;
	}

	internal unsafe static void DestroyZoneRange(std.kg* i, malVirtualMachining.malEngagementZone* _First, malVirtualMachining.malEngagementZone* _Last)
	{
	}

	internal unsafe static std.ls* EngagementAllocator(std.kh* i)
	{
		return (std.ls*)(void*)i;
	}

	internal unsafe static void DestroyEngagementRange(std.kh* i, malVirtualMachining.malEngagementData* _First, malVirtualMachining.malEngagementData* _Last)
	{
	}

	internal unsafe static std.lt* MoveAllocator(std.ki* i)
	{
		return (std.lt*)(void*)i;
	}

	internal unsafe static void DestroyMoveRange(std.ki* i, malVirtualMachining.malCNCMove* _First, malVirtualMachining.malCNCMove* _Last)
	{
	}

	internal unsafe static std.lu* StringVectorAllocator(std.kj* i)
	{
		return (std.lu*)(void*)i;
	}

	internal unsafe static std.kl* DoubleAllocator(std.kk* i)
	{
		return (std.kl*)(void*)i;
	}

	internal unsafe static void DestroyDoubleRange(std.kk* i, double* _First, double* _Last)
	{
	}

	internal unsafe static std.lv* MaterialAllocator(std.km* i)
	{
		return (std.lv*)(void*)i;
	}

	/// <summary>
	/// Builds the result from four bits of _Mode. Bit 1 clear adds 4, bit 2 clear adds 2, bit 8
	/// passes through as 8, and bit 4 becomes 16. Traces: mode 1 gives 2, mode 2 gives 4, mode 3
	/// gives 0, mode 0 gives 6, and mode 9 gives 2 plus 8, that is 10.
	/// </summary>
	internal static int TranslateOpenMode(int _Mode)
	{
		int num = 0;
		int result;
		if ((_Mode & 1) != 0)
		{
			result = num;
		}
		else
		{
			result = 4;
		}
		num = result;
		if ((_Mode & 2) == 0)
		{
			num |= 2;
		}
		if ((_Mode & 8) != 0)
		{
			num |= 8;
		}
		if ((_Mode & 4) != 0)
		{
			num |= 16;
		}
		return num;
	}

	internal unsafe static std.lw* CutDataAllocator(std.kp* i)
	{
		return (std.lw*)(void*)i;
	}

	internal unsafe static void DestroyCutDataRange(std.kp* i, malVirtualMachining.malCutDataOptOutput* _First, malVirtualMachining.malCutDataOptOutput* _Last)
	{
	}

	internal unsafe static std.lx* PairAllocator(std.kq* i)
	{
		return (std.lx*)(void*)i;
	}

	internal unsafe static void DestroyPairRange(std.kq* i, std.ly* _First, std.ly* _Last)
	{
	}

	internal unsafe static std.ks* PowerTorqueAllocator(std.kr* i)
	{
		return (std.ks*)(void*)i;
	}

	internal unsafe static void DestroyPowerTorqueRange(std.kr* i, malVirtualMachining.malPowerTorqueData* _First, malVirtualMachining.malPowerTorqueData* _Last)
	{
	}

	internal unsafe static std.fc* WideValueAllocator(std.eu* i)
	{
		return (std.fc*)(void*)i;
	}

	internal unsafe static std.fc* WideAllocatorConst(std.dl* i)
	{
		return (std.fc*)(void*)i;
	}

	internal unsafe static void SwapWideData(std.dl* i, std.dl* _Right)
	{
	}

	internal unsafe static std.fc* CopyWideAllocator(std.fc* i, std.fc* _Al)
	{
		return i;
	}

	internal unsafe static void AssignWideChar(char* _Left, char* _Right)
	{
		*(ushort*)_Left = *(ushort*)_Right;
	}

	internal unsafe static std.lr* ZoneAllocatorFromPair(std.ma* i)
	{
		return (std.lr*)(void*)i;
	}

	internal unsafe static std.ls* EngagementAllocatorFromPair(std.mb* i)
	{
		return (std.ls*)(void*)i;
	}

	internal unsafe static std.lt* MoveAllocatorFromPair(std.mc* i)
	{
		return (std.lt*)(void*)i;
	}

	internal unsafe static std.lu* StringVectorAllocatorFromPair(std.md* i)
	{
		return (std.lu*)(void*)i;
	}

	internal unsafe static std.kl* DoubleAllocatorFromPair(std.me* i)
	{
		return (std.kl*)(void*)i;
	}

	internal unsafe static std.lv* MaterialAllocatorFromPair(std.mf* i)
	{
		return (std.lv*)(void*)i;
	}

	internal unsafe static std.lw* CutDataAllocatorFromPair(std.mg* i)
	{
		return (std.lw*)(void*)i;
	}

	internal unsafe static std.lx* PairAllocatorFromPair(std.mh* i)
	{
		return (std.lx*)(void*)i;
	}

	internal unsafe static std.ks* PowerTorqueAllocatorFromPair(std.mi* i)
	{
		return (std.ks*)(void*)i;
	}

	internal unsafe static std.fc* WideValueAllocatorConst(std.eu* i)
	{
		return (std.fc*)(void*)i;
	}

	/// <summary>
	/// Reports long.MaxValue minus one, that is 9223372036854775806.
	/// </summary>
	internal unsafe static ulong WideStringMaxSize(std.dl* i)
	{
		return 9223372036854775806uL;
	}

	/// <summary>
	/// Each wide char takes 2 bytes. A count above long.MaxValue is passed to ctg before the
	/// multiply, because doubling it would pass ulong.MaxValue.
	/// </summary>
	internal unsafe static char* AllocateWideChars(std.fc* i, ulong _Count)
	{
		if (_Count > long.MaxValue)
		{
			ctg();
		}
		// The byte size then takes the usual split. 3000 chars are 6000 bytes and go to cxa, 10
		// chars are 20 bytes and go to @new, and 0 chars give null.
		ulong num = _Count * 2;
		void* result;
		if (num >= 4096)
		{
			result = cxa(num);
		}
		else if (num != 0)
		{
			result = @new(num);
		}
		else
		{
			result = null;
		}
		return (char*)result;
	}

	internal unsafe static ulong WideAllocatorMaxSize(std.fc* A_0)
	{
		return long.MaxValue;
	}

	internal unsafe static std.chrono.kw* ConstructTickDuration(std.chrono.kw* i, long* _Val)
	{
		*(long*)i = *_Val;
		return i;
	}

	internal unsafe static std.chrono.kv* ConstructSeconds(std.chrono.kv* i, long* _Val)
	{
		*(long*)i = *_Val;
		return i;
	}

	internal unsafe static std.chrono.ku* ConstructNanoseconds(std.chrono.ku* i, long* _Val)
	{
		*(long*)i = *_Val;
		return i;
	}

	internal unsafe static malVirtualMachining.malMachiningWizard* WizardFromShared(std.kd* i)
	{
		return (malVirtualMachining.malMachiningWizard*)(*(long*)i);
	}

	/// <summary>
	/// The int exponent is widened to double for Math.Pow: Power(2, -1) is 0.5 and Power(3, 2) is
	/// 9.
	/// </summary>
	internal static double Power(double _Left, int _Right)
	{
		return Math.Pow(_Left, (double)_Right);
	}

	/// <summary>
	/// Integer division by 1000 truncates toward zero: 1999 nanoseconds give 1 microsecond, and
	/// -1999 give -1.
	/// </summary>
	internal unsafe static std.chrono.kt* NanosecondsToMicroseconds(std.chrono.kt* i, std.chrono.ku* _Dur)
	{
		*(long*)i = *(long*)_Dur / (long)1000;
		return i;
	}

	internal unsafe static ProgressHandlerTest* GetProgressHandlerUnique(std.kb* i)
	{
		return (ProgressHandlerTest*)(*(long*)i);
	}

	/// <summary>
	/// The int millisecond value is widened to a 64-bit count, so every int value fits.
	/// </summary>
	internal unsafe static std.chrono.mo* ConstructMilliseconds(std.chrono.mo* i, int* _Val)
	{
		*(long*)i = *_Val;
		return i;
	}

	/// <summary>
	/// Plain negation of dmx, the same comparison StringEquals returns.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool StringNotEquals(std.dk* _Left, sbyte* _Right)
	{
		return !dmx(_Left, _Right);
	}

	/// <summary>
	/// Compares the two pointers stored at _Left and _Right as unsigned 64-bit numbers and returns
	/// the slot holding the higher address. A tie returns _Left.
	/// </summary>
	internal unsafe static sbyte** MaxOfPointers(sbyte** _Left, sbyte** _Right)
	{
		sbyte** result;
		if (*(ulong*)_Left >= *(ulong*)_Right)
		{
			result = _Left;
		}
		else
		{
			result = _Right;
		}
		return result;
	}

	internal unsafe static std.ko* ForwardPayload(std.ko* _Val)
	{
		return _Val;
	}

	internal unsafe static std.kd* ForwardWizardPointer(std.kd* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.kb* ForwardHandlerPointer(std.kb* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.kr* ForwardPowerTorqueVector(std.kr* _Val)
	{
		return _Val;
	}

	internal unsafe static std.fc* ForwardWideAllocator(std.fc* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.dk* ForwardStringValue(std.dk* _Val)
	{
		return _Val;
	}

	internal unsafe static std.dk* MoveStringValue(std.dk* _Val)
	{
		return _Val;
	}

	internal unsafe static sbyte* ForwardCharValue(sbyte* _Val)
	{
		return _Val;
	}

	internal unsafe static std.ek* ForwardCodecvt(std.ek* _Val)
	{
		return _Val;
	}

	internal unsafe static std.kn* ForwardLocaleValue(std.kn* _Val)
	{
		return _Val;
	}

	internal unsafe static void SwapPowerTorqueAllocators(std.ks* _Left, std.ks* _Right)
	{
	}

	internal unsafe static void DestroyWidePointer(char** _Obj)
	{
	}

	internal unsafe static void ConstructWidePointer(char** _Obj, char** i)
	{
		*(long*)_Obj = *(long*)i;
	}

	internal unsafe static char* UnfancyWide(char* _Ptr)
	{
		return _Ptr;
	}

	internal unsafe static void SwapCharAllocators(std.fd* _Left, std.fd* _Right)
	{
	}

	internal unsafe static void PropagateCharAllocator(std.fd* _Left, std.fd* _Right)
	{
	}

	internal unsafe static void DestroyZones(malVirtualMachining.malEngagementZone* _First, malVirtualMachining.malEngagementZone* _Last, std.lr* _Al)
	{
	}

	internal unsafe static void DestroyEngagements(malVirtualMachining.malEngagementData* _First, malVirtualMachining.malEngagementData* _Last, std.ls* _Al)
	{
	}

	internal unsafe static void DestroyMoves(malVirtualMachining.malCNCMove* _First, malVirtualMachining.malCNCMove* _Last, std.lt* _Al)
	{
	}

	internal unsafe static void DestroyDoubles(double* _First, double* _Last, std.kl* _Al)
	{
	}

	internal unsafe static void DestroyCutData(malVirtualMachining.malCutDataOptOutput* _First, malVirtualMachining.malCutDataOptOutput* _Last, std.lw* _Al)
	{
	}

	/// <summary>
	/// Three-step swap of two 8-byte slots through a temporary. Passing the same slot twice leaves
	/// it unchanged.
	/// </summary>
	internal unsafe static void SwapHandlerPointers(ProgressHandlerTest** _Left, ProgressHandlerTest** _Right)
	{
		ProgressHandlerTest* ptr = (ProgressHandlerTest*)(*(long*)_Left);
		*(long*)_Left = *(long*)_Right;
		*(long*)_Right = (long)ptr;
	}

	/// <summary>
	/// Same three-step swap as SwapHandlerPointers, applied to reference-count pointers.
	/// </summary>
	internal unsafe static void SwapRefCounts(std._Ref_count_base** _Left, std._Ref_count_base** _Right)
	{
		std._Ref_count_base* ptr = (std._Ref_count_base*)(*(long*)_Left);
		*(long*)_Left = *(long*)_Right;
		*(long*)_Right = (long)ptr;
	}

	internal unsafe static void DestroyPairs(std.ly* _First, std.ly* _Last, std.lx* _Al)
	{
	}

	internal unsafe static void DestroyPowerTorques(malVirtualMachining.malPowerTorqueData* _First, malVirtualMachining.malPowerTorqueData* _Last, std.ks* _Al)
	{
	}

	internal unsafe static std.ey* WideStringAddress(std.ey* _Val)
	{
		return _Val;
	}

	internal unsafe static void AssignWidePointer(char** _Obj, char** i)
	{
		*(long*)_Obj = *(long*)i;
	}

	internal unsafe static std.ey* WideStringAddressConst(std.ey* _Val)
	{
		return _Val;
	}

	/// <summary>
	/// A count above long.MaxValue goes to ctg first, because times 2 it would exceed
	/// ulong.MaxValue. Otherwise the result is _Count*2, for example 7 chars give 14 bytes.
	/// </summary>
	internal static ulong WideByteCount(ulong _Count)
	{
		if (_Count > long.MaxValue)
		{
			ctg();
		}
		return _Count * 2;
	}

	/// <summary>
	/// The holder's first 8 bytes point at a vector. A value of 0 means empty and is skipped;
	/// otherwise ddf runs on the vector. The slot is not cleared afterwards.
	/// </summary>
	internal unsafe static void ReleasePowerTorqueVector(std.mw* i)
	{
		ulong num = (ulong)(*(long*)i);
		if (num != 0)
		{
			ddf((std.kr*)num);
		}
	}

	/// <summary>
	/// Same pattern as ReleasePowerTorqueVector: a zero slot is skipped, otherwise dcp runs on the
	/// referenced double vector, and the slot keeps its value.
	/// </summary>
	internal unsafe static void ReleaseDoubleVector(std.mx* i)
	{
		ulong num = (ulong)(*(long*)i);
		if (num != 0)
		{
			dcp((std.kk*)num);
		}
	}

	/// <summary>
	/// Gives the stored facet pointer to the caller and zeroes the slot, so the holder no longer
	/// refers to that facet and ownership moves to the caller.
	/// </summary>
	internal unsafe static std._Facet_base* ReleaseFacet(std.fu* i)
	{
		long result = *(long*)i;
		*(long*)i = 0L;
		return (std._Facet_base*)result;
	}

	internal unsafe static std.lr* ZoneAllocatorSelf(std.lr* i)
	{
		return i;
	}

	internal unsafe static std.ls* EngagementAllocatorSelf(std.ls* i)
	{
		return i;
	}

	internal unsafe static std.lt* MoveAllocatorSelf(std.lt* i)
	{
		return i;
	}

	internal unsafe static std.lu* StringVectorAllocatorSelf(std.lu* i)
	{
		return i;
	}

	/// <summary>
	/// The bound is the one DoubleVectorMaxSize reports. Capacities above it are handed to dkq
	/// before dkr receives the request.
	/// </summary>
	internal unsafe static void ReserveDoubles(std.kk* i, ulong _Newcapacity)
	{
		if (_Newcapacity > 2305843009213693951)
		{
			dkq();
		}
		dkr(i, _Newcapacity);
	}

	internal unsafe static malVirtualMachining.malMachiningWizard* WizardFromUnique(std.ll* i)
	{
		return (malVirtualMachining.malMachiningWizard*)(*(long*)i);
	}

	internal unsafe static std.lx* PairAllocatorSelf(std.lx* i)
	{
		return i;
	}

	/// <summary>
	/// Same shape as ReserveDoubles, with the 48-byte element bound that PowerTorqueVectorMaxSize
	/// reports. dkt handles the oversized case before dku is reached.
	/// </summary>
	internal unsafe static void ReservePowerTorques(std.kr* i, ulong _Newcapacity)
	{
		if (_Newcapacity > 384307168202282325)
		{
			dkt();
		}
		dku(i, _Newcapacity);
	}

	/// <summary>
	/// Adds the nanosecond count to the time point in place, with no range check, and returns the
	/// time point.
	/// </summary>
	internal unsafe static std.chrono.jz* AddToTimePoint(std.chrono.jz* i, std.chrono.ku* _Dur)
	{
		*(long*)i = *(long*)i + *(long*)_Dur;
		return i;
	}

	internal unsafe static long NanosecondsCount(std.chrono.ku* i)
	{
		return *(long*)i;
	}

	internal unsafe static long TicksCount(std.chrono.kw* i)
	{
		return *(long*)i;
	}

	internal unsafe static std.fx* FacetDeleter(std.fw* i)
	{
		return (std.fx*)(void*)i;
	}

	/// <summary>
	/// The largest count whose size in 8-byte doubles still fits a ulong: 2305843009213693951 times
	/// 8 is 18446744073709551608, just under ulong.MaxValue.
	/// </summary>
	internal unsafe static ulong DoubleVectorMaxSize(std.kk* i)
	{
		return 2305843009213693951;
	}

	/// <summary>
	/// ulong.MaxValue divided by the 48-byte element size, rounded down: 384307168202282325 times
	/// 48 is 18446744073709551600.
	/// </summary>
	internal unsafe static ulong PowerTorqueVectorMaxSize(std.kr* i)
	{
		return 384307168202282325;
	}

	internal unsafe static std.chrono.ku* AddNanoseconds(std.chrono.ku* i, std.chrono.ku* _Right)
	{
		*(long*)i = *(long*)i + *(long*)_Right;
		return i;
	}

	internal unsafe static std.ey._Bxty* ConstructWideBuffer(std.ey._Bxty* i)
	{
		*(long*)i = 0L;
		return i;
	}

	internal unsafe static std.kl* DoubleAllocatorConst(std.kk* i)
	{
		return (std.kl*)(void*)i;
	}

	internal unsafe static ulong DoubleAllocatorMaxSize(std.kl* A_0)
	{
		return 2305843009213693951;
	}

	internal unsafe static double* AllocateDoubles(std.kl* i, ulong _Count)
	{
		if (_Count > 2305843009213693951)
		{
			ctg();
		}
		ulong num = _Count * 8;
		void* result;
		if (num >= 4096)
		{
			result = cxa(num);
		}
		else if (num != 0)
		{
			result = @new(num);
		}
		else
		{
			result = null;
		}
		return (double*)result;
	}

	internal unsafe static std.ks* PowerTorqueAllocatorConst(std.kr* i)
	{
		return (std.ks*)(void*)i;
	}

	internal unsafe static ulong PowerTorqueAllocatorMaxSize(std.ks* A_0)
	{
		return 384307168202282325;
	}

	internal unsafe static malVirtualMachining.malPowerTorqueData* AllocatePowerTorques(std.ks* i, ulong _Count)
	{
		if (_Count > 384307168202282325)
		{
			ctg();
		}
		ulong num = _Count * 48;
		void* result;
		if (num >= 4096)
		{
			result = cxa(num);
		}
		else if (num != 0)
		{
			result = @new(num);
		}
		else
		{
			result = null;
		}
		return (malVirtualMachining.malPowerTorqueData*)result;
	}

	internal unsafe static std.kl* DoubleAllocatorFromPairConst(std.me* i)
	{
		return (std.kl*)(void*)i;
	}

	internal unsafe static std.ks* PowerTorqueAllocatorFromPairConst(std.mi* i)
	{
		return (std.ks*)(void*)i;
	}

	/// <summary>
	/// Stores the raw facet pointer as the holder's only 8 bytes and returns the holder.
	/// </summary>
	internal unsafe static std.fu* ConstructFacetHolder(std.fu* i, std._Facet_base* _Ptr)
	{
		*(long*)i = (long)_Ptr;
		return i;
	}

	internal unsafe static std.chrono.kt* ConstructMicroseconds(std.chrono.kt* i, long* _Val)
	{
		*(long*)i = *_Val;
		return i;
	}

	internal unsafe static int* ForwardInt(int* _Arg)
	{
		return _Arg;
	}

	internal unsafe static malVirtualMachining.malMachiningWizard* ForwardWizard(malVirtualMachining.malMachiningWizard* _Val)
	{
		return _Val;
	}

	internal unsafe static ProgressHandlerTest* ForwardHandler(ProgressHandlerTest* _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Returns what dmx reports for the std string and the char pointer. StringNotEquals is its
	/// negation.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool StringEquals(std.dk* _Left, sbyte* _Right)
	{
		return dmx(_Left, _Right);
	}

	internal unsafe static std.kl* ForwardDoubleAllocator(std.kl* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Passes the vector's own address to dni as the allocator, which follows the rule in
	/// GetStringAllocator that container and allocator share an address.
	/// </summary>
	internal unsafe static double* MoveDoubles(std.kk* i, double* _First, double* _Last, double* _Dest)
	{
		return dni(_First, _Last, _Dest, (std.kl*)i);
	}

	internal unsafe static std.ks* ForwardPowerTorqueAllocator(std.ks* _Arg)
	{
		return _Arg;
	}

	internal unsafe static malVirtualMachining.malPowerTorqueData* MovePowerTorques(std.kr* i, malVirtualMachining.malPowerTorqueData* _First, malVirtualMachining.malPowerTorqueData* _Last, malVirtualMachining.malPowerTorqueData* _Dest)
	{
		return dnk(_First, _Last, _Dest, (std.ks*)i);
	}

	internal unsafe static std.fc* MoveWideAllocator(std.fc* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.ks* MovePowerTorqueAllocator(std.ks* _Arg)
	{
		return _Arg;
	}

	internal unsafe static char** WidePointerAddress(char** _Val)
	{
		return _Val;
	}

	internal unsafe static void* WidePointerAsVoid(char** _It)
	{
		return (void*)_It;
	}

	internal unsafe static char** ForwardWidePointer(char** _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.fd* PassCharAllocatorRef(std.fd* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.dk* StringAddress(std.dk* _Ptr)
	{
		return _Ptr;
	}

	internal unsafe static malVirtualMachining.malMaterial* MaterialAddress(malVirtualMachining.malMaterial* _Ptr)
	{
		return _Ptr;
	}

	/// <summary>
	/// The allocator argument is ignored; only dmw runs, on the single material at _Ptr.
	/// </summary>
	internal unsafe static void DestroyMaterial(std.lv* __unnamed000, malVirtualMachining.malMaterial* _Ptr)
	{
		dmw(_Ptr);
	}

	internal unsafe static ProgressHandlerTest** ForwardHandlerSlot(ProgressHandlerTest** _Arg)
	{
		return _Arg;
	}

	internal unsafe static std._Ref_count_base** ForwardRefCountSlot(std._Ref_count_base** _Arg)
	{
		return _Arg;
	}

	internal unsafe static char** MoveWidePointer(char** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Runs DestroyWizard only. The malMachiningWizard's own 8 bytes are not released here, unlike
	/// WizardScalarDelete when bit 1 is set.
	/// </summary>
	internal unsafe static void DeleteWizard(malVirtualMachining.malMachiningWizard* _Obj)
	{
		DestroyWizard(_Obj);
	}

	/// <summary>
	/// Writes the new pointer into the slot and returns the previous one, so the caller takes over
	/// the old facet.
	/// </summary>
	internal unsafe static std._Facet_base* ExchangeFacet(std._Facet_base** _Val, void** _New_val)
	{
		long result = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (std._Facet_base*)result;
	}

	/// <summary>
	/// Counts above 2305843009213693951 go to ctg, because times 8 they would wrap a ulong.
	/// Otherwise the result is the byte count, for example 10 doubles give 80 bytes.
	/// </summary>
	internal static ulong DoubleByteCount(ulong _Count)
	{
		if (_Count > 2305843009213693951)
		{
			ctg();
		}
		return _Count * 8;
	}

	internal static ulong PowerTorqueByteCount(ulong _Count)
	{
		if (_Count > 384307168202282325)
		{
			ctg();
		}
		return _Count * 48;
	}

	/// <summary>
	/// Always destroys the material through dmw, then frees its 104 bytes only when bit 1 of A_0 is
	/// set. With A_0 = 0 the memory stays allocated. Returns i either way.
	/// </summary>
	internal unsafe static void* MaterialScalarDelete(malVirtualMachining.malMaterial* i, uint A_0)
	{
		dmw(i);
		if ((A_0 & 1) != 0)
		{
			delete((void*)i, 104uL);
		}
		return i;
	}

	/// <summary>
	/// A malMachiningWizard is 8 bytes, one holder slot, so the optional sized delete releases 8
	/// bytes after DestroyWizard has torn down the managed side.
	/// </summary>
	internal unsafe static void* WizardScalarDelete(malVirtualMachining.malMachiningWizard* i, uint A_0)
	{
		DestroyWizard(i);
		if ((A_0 & 1) != 0)
		{
			delete((void*)i, 8uL);
		}
		return i;
	}

	internal unsafe static std.fw* ConstructFacetPair(std.fw* i, std._Zero_then_variadic_args_t __unnamed000, std._Facet_base** j)
	{
		*(long*)i = *(long*)j;
		return i;
	}

	/// <summary>
	/// Dereferences the id before the call, so dpd receives the int value, not its address.
	/// </summary>
	internal unsafe static void CallWizardWithId(malVirtualMachining.malMachiningWizard* _Obj, int* i)
	{
		dpd(_Obj, *i);
	}

	internal unsafe static void DeleteProgressHandler(ProgressHandlerTest* _Obj)
	{
		cyc(_Obj);
	}

	/// <summary>
	/// Multiplies by 1000000: 250 ms become 250000000 ns. Counts above about 9.22e12 ms exceed the
	/// range of long.
	/// </summary>
	internal unsafe static std.chrono.ku* MillisecondsToNanoseconds(std.chrono.ku* i, std.chrono.mo* _Dur)
	{
		*(long*)i = *(long*)_Dur * 1000000L;
		return i;
	}

	internal unsafe static double DoubleSecondsCount(std.chrono.mn* i)
	{
		return *(double*)i;
	}

	/// <summary>
	/// The iterator's first 8 bytes are the raw element pointer, and that is all this reads.
	/// </summary>
	internal unsafe static double* UnwrapDoubleIterator(double** _It)
	{
		return (double*)(*(long*)_It);
	}

	internal unsafe static malVirtualMachining.malPowerTorqueData* UnwrapPowerTorqueIterator(malVirtualMachining.malPowerTorqueData** _It)
	{
		return (malVirtualMachining.malPowerTorqueData*)(*(long*)_It);
	}

	internal unsafe static void DestroyRangeGuard(std.no* i)
	{
	}

	internal unsafe static void DestroyBackoutGuard(std.np* i)
	{
	}

	internal unsafe static long MillisecondsCount(std.chrono.mo* i)
	{
		return *(long*)i;
	}

	internal unsafe static std.chrono.ku* SubtractNanoseconds(std.chrono.ku* i, std.chrono.ku* _Right)
	{
		*(long*)i = *(long*)i - *(long*)_Right;
		return i;
	}

	internal unsafe static std._Facet_base** ForwardFacetSlot(std._Facet_base** _Arg)
	{
		return _Arg;
	}

	internal unsafe static void* WizardAsVoid(malVirtualMachining.malMachiningWizard* _It)
	{
		return (void*)_It;
	}

	internal unsafe static void* HandlerAsVoid(ProgressHandlerTest* _It)
	{
		return (void*)_It;
	}

	internal unsafe static std.chrono.ku* CopyNanoseconds(std.chrono.ku* i, std.chrono.ku* _Dur)
	{
		*(long*)i = *(long*)_Dur;
		return i;
	}

	/// <summary>
	/// Integer division by 1000000000 truncates: 2500000000 ns give 2 seconds, and 999999999 ns
	/// give 0.
	/// </summary>
	internal unsafe static std.chrono.kv* NanosecondsToSeconds(std.chrono.kv* i, std.chrono.ku* _Dur)
	{
		*(long*)i = *(long*)_Dur / 1000000000L;
		return i;
	}

	internal unsafe static double* UnfancyDoubles(double* _Ptr)
	{
		return _Ptr;
	}

	internal unsafe static double* LoadDoublePointer(double** _Val)
	{
		return (double*)(*(long*)_Val);
	}

	internal unsafe static double* LoadDoublePointerConst(double** _Val)
	{
		return (double*)(*(long*)_Val);
	}

	internal unsafe static malVirtualMachining.malPowerTorqueData* UnfancyPowerTorques(malVirtualMachining.malPowerTorqueData* _Ptr)
	{
		return _Ptr;
	}

	internal unsafe static malVirtualMachining.malPowerTorqueData* LoadPowerTorquePointer(malVirtualMachining.malPowerTorqueData** _Val)
	{
		return (malVirtualMachining.malPowerTorqueData*)(*(long*)_Val);
	}

	internal unsafe static malVirtualMachining.malPowerTorqueData* LoadPowerTorquePointerConst(malVirtualMachining.malPowerTorqueData** _Val)
	{
		return (malVirtualMachining.malPowerTorqueData*)(*(long*)_Val);
	}

	internal unsafe static double DoubleNanosecondsCount(std.chrono.mr* i)
	{
		return *(double*)i;
	}

	/// <summary>
	/// One tick is 100 ns here: 15 ticks become 1500 ns.
	/// </summary>
	internal unsafe static std.chrono.ku* TicksToNanoseconds(std.chrono.ku* i, std.chrono.kw* _Dur)
	{
		*(long*)i = *(long*)_Dur * 100L;
		return i;
	}

	/// <summary>
	/// Multiplies by 1000000000: 3 seconds become 3000000000 ns. Values past about 9.22e9 seconds
	/// exceed the range of long.
	/// </summary>
	internal unsafe static std.chrono.ku* SecondsToNanoseconds(std.chrono.ku* i, std.chrono.kv* _Dur)
	{
		*(long*)i = *(long*)_Dur * 1000000000L;
		return i;
	}

	internal unsafe static double* ForwardDouble(double* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void ConstructDouble(std.kl* __unnamed000, double* _Ptr, double* i)
	{
		*_Ptr = *i;
	}

	internal unsafe static malVirtualMachining.malPowerTorqueData* ForwardPowerTorque(malVirtualMachining.malPowerTorqueData* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Floating-point version of SecondsToNanoseconds: 0.25 seconds become 250000000 ns.
	/// </summary>
	internal unsafe static std.chrono.mr* DoubleSecondsToNanoseconds(std.chrono.mr* i, std.chrono.mn* _Dur)
	{
		*(double*)i = *(double*)_Dur * 1E+09;
		return i;
	}

	/// <summary>
	/// Converts the 64-bit count to double. Values above 2^53 ns, roughly 104 days, can lose their
	/// lowest digits.
	/// </summary>
	internal unsafe static std.chrono.mr* NanosecondsToDouble(std.chrono.mr* i, std.chrono.ku* _Dur)
	{
		*(double*)i = *(long*)_Dur;
		return i;
	}

	internal unsafe static void* DoubleAsVoid(double* _It)
	{
		return (void*)_It;
	}

	internal unsafe static void* PowerTorqueAsVoid(malVirtualMachining.malPowerTorqueData* _It)
	{
		return (void*)_It;
	}

	internal unsafe static std.chrono.mr* ConstructDoubleNanoseconds(std.chrono.mr* i, double* _Val)
	{
		*(double*)i = *_Val;
		return i;
	}

	internal unsafe static void* @new(ulong __unnamed000, void* _Where, e.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	internal unsafe static void* @new(ulong __unnamed000, void* _Where, o.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	internal unsafe static void* @new(ulong __unnamed000, void* _Where, p.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	/// <summary>
	/// A malMachiningWizard's storage is a single holder slot, so it is destroyed as a std.ou
	/// holder. A zero slot does nothing.
	/// </summary>
	internal unsafe static void DestroyWizard(malVirtualMachining.malMachiningWizard* i)
	{
		DestroyManagedWizardHolder((std.ou*)(void*)i);
	}

	/// <summary>
	/// Both arguments are native wrappers whose first 8 bytes point at the managed-side objects.
	/// ebb receives those two inner pointers, not the wrappers.
	/// </summary>
	internal unsafe static void WizardSetTool(malVirtualMachining.malMachiningWizard* i, malVirtualMachining.malTool* tool)
	{
		ebb((malVirtualMachining.ManagedMachiningWizard*)(*(long*)i), (malVirtualMachining.ManagedTool*)(*(long*)tool));
	}

	/// <summary>
	/// Forwards the file path and spindle interface type unchanged to ebc, with the
	/// ManagedMachiningWizard taken from the wrapper's slot.
	/// </summary>
	internal unsafe static void WizardSetMachine(malVirtualMachining.malMachiningWizard* i, sbyte* filePath, malVirtualMachining.malSpindleInterfaceType spindleInterface)
	{
		ebc((malVirtualMachining.ManagedMachiningWizard*)(*(long*)i), filePath, spindleInterface);
	}

	/// <summary>
	/// This overload goes through ManagedSetMachine, which converts the native machine data before
	/// it reaches the managed wizard.
	/// </summary>
	internal unsafe static void WizardSetMachine(malVirtualMachining.malMachiningWizard* i, malVirtualMachining.malMachineData* machineData)
	{
		ManagedSetMachine((malVirtualMachining.ManagedMachiningWizard*)(*(long*)i), machineData);
	}

	/// <summary>
	/// WizardSetMaterial and WizardUseMaterial both pass a material id, but to different functions,
	/// ebd and ebf.
	/// </summary>
	internal unsafe static void WizardSetMaterial(malVirtualMachining.malMachiningWizard* i, int materialId)
	{
		ebd((malVirtualMachining.ManagedMachiningWizard*)(*(long*)i), materialId);
	}

	internal unsafe static void WizardUseMaterial(malVirtualMachining.malMachiningWizard* i, int materialId)
	{
		ebf((malVirtualMachining.ManagedMachiningWizard*)(*(long*)i), materialId);
	}

	internal unsafe static void FillNameList(std.pd* nameList)
	{
		ebl(nameList);
	}

	/// <summary>
	/// Each std string element is 32 bytes, so position 4 lies at the base plus 128. There is no
	/// bounds check.
	/// </summary>
	internal unsafe static std.dk* StringAt(std.kj* i, ulong _Pos)
	{
		return (std.dk*)(_Pos * 32 + (ulong)(*(long*)i));
	}

	/// <summary>
	/// Each double is 8 bytes, so position 5 lies at the base plus 40.
	/// </summary>
	internal unsafe static double* DoubleAt(std.kk* i, ulong _Pos)
	{
		return (double*)(_Pos * 8 + (ulong)(*(long*)i));
	}

	internal unsafe static malVirtualMachining.ManagedMachiningWizard* ManagedWizardPointer(std.ou* i)
	{
		return (malVirtualMachining.ManagedMachiningWizard*)(*(long*)i);
	}

	/// <summary>
	/// A zero slot does nothing. Otherwise eba runs on the object and its 40 bytes are released
	/// with sized delete. The slot still holds the old address afterwards, so destroying the same
	/// holder twice would act on freed memory.
	/// </summary>
	internal unsafe static void DestroyManagedWizardHolder(std.ou* i)
	{
		ulong num = (ulong)(*(long*)i);
		if (num != 0)
		{
			void* value = (void*)num;
			eba((malVirtualMachining.ManagedMachiningWizard*)value);
			delete((void*)num, 40uL);
		}
	}

	internal unsafe static malVirtualMachining.ManagedTool* ManagedToolPointer(std.ov* i)
	{
		return (malVirtualMachining.ManagedTool*)(*(long*)i);
	}

	internal unsafe static void ReleasePairVector(std.ow* i)
	{
		ulong num = (ulong)(*(long*)i);
		if (num != 0)
		{
			dde((std.kq*)num);
		}
	}

	internal unsafe static std.oy* WizardDeleterFromPair(std.ox* i)
	{
		return (std.oy*)(void*)i;
	}

	/// <summary>
	/// The deleter argument is not used. A null pointer is skipped, and anything else gets eba
	/// followed by a 40-byte sized delete.
	/// </summary>
	internal unsafe static void DeleteManagedWizard(std.oy* i, malVirtualMachining.ManagedMachiningWizard* _Ptr)
	{
		if (_Ptr != null)
		{
			eba(_Ptr);
			delete((void*)_Ptr, 40uL);
		}
	}

	internal unsafe static std.lx* PairAllocatorConst(std.kq* i)
	{
		return (std.lx*)(void*)i;
	}

	internal unsafe static std.lx* CopyPairAllocator(std.lx* i, std.lx* _Al)
	{
		return i;
	}

	/// <summary>
	/// Always runs eba, and frees the 40-byte object only when bit 1 of A_0 is set. Returns i in
	/// both cases.
	/// </summary>
	internal unsafe static void* ManagedWizardScalarDelete(malVirtualMachining.ManagedMachiningWizard* i, uint A_0)
	{
		eba(i);
		if ((A_0 & 1) != 0)
		{
			delete((void*)i, 40uL);
		}
		return i;
	}

	internal unsafe static std.lx* PairAllocatorFromPairConst(std.mh* i)
	{
		return (std.lx*)(void*)i;
	}

	internal unsafe static std.ly* AllocatePairs(std.lx* i, ulong _Count)
	{
		if (_Count > 1152921504606846975)
		{
			ctg();
		}
		ulong num = _Count * 16;
		void* result;
		if (num >= 4096)
		{
			result = cxa(num);
		}
		else if (num != 0)
		{
			result = @new(num);
		}
		else
		{
			result = null;
		}
		return (std.ly*)result;
	}

	/// <summary>
	/// A freshly built holder owns nothing: the slot is 0, which every destroy and reset path
	/// treats as empty.
	/// </summary>
	internal unsafe static std.ou* ConstructWizardHolder(std.ou* i)
	{
		*(long*)i = 0L;
		return i;
	}

	/// <summary>
	/// Takes the pointer out of _Right and zeroes that slot, then lets ResetWizardHolder install it
	/// in i and destroy i's previous object. Assigning a holder to itself leaves it holding the
	/// same wizard.
	/// </summary>
	internal unsafe static std.ou* MoveAssignWizardHolder(std.ou* i, std.ou* _Right)
	{
		if (i != _Right)
		{
			ulong num = (ulong)(*(long*)_Right);
			*(long*)_Right = 0L;
			ResetWizardHolder(i, (malVirtualMachining.ManagedMachiningWizard*)num);
		}
		return i;
	}

	internal unsafe static std.lx* ForwardPairAllocator(std.lx* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.ly* ExchangePairPointer(std.ly** _Val, void** _New_val)
	{
		long result = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (std.ly*)result;
	}

	internal unsafe static std.ly* MovePairs(std.kq* i, std.ly* _First, std.ly* _Last, std.ly* _Dest)
	{
		return drf(_First, _Last, _Dest, (std.lx*)i);
	}

	/// <summary>
	/// Counts above 1152921504606846975, which is ulong.MaxValue/16, go to ctg. Otherwise the
	/// result is _Count*16, for example 3 pairs give 48 bytes.
	/// </summary>
	internal static ulong PairByteCount(ulong _Count)
	{
		if (_Count > 1152921504606846975)
		{
			ctg();
		}
		return _Count * 16;
	}

	/// <summary>
	/// A zero slot is skipped; otherwise dck runs on the referenced string vector. The slot is not
	/// cleared.
	/// </summary>
	internal unsafe static void ReleaseStringVector(std.pa* i)
	{
		ulong num = (ulong)(*(long*)i);
		if (num != 0)
		{
			dck((std.kj*)num);
		}
	}

	/// <summary>
	/// 576460752303423487 is ulong.MaxValue/32 rounded down, the largest count of 32-byte strings
	/// whose byte size fits. dqt handles larger requests before dqu is reached.
	/// </summary>
	internal unsafe static void ReserveStrings(std.kj* i, ulong _Newcapacity)
	{
		if (_Newcapacity > 576460752303423487)
		{
			dqt();
		}
		dqu(i, _Newcapacity);
	}

	internal unsafe static std.dk* ValueInitStrings(std.kj* i, std.dk* _Dest, ulong _Count, std._Value_init_tag __unnamed002)
	{
		return drh(_Dest, _Count, (std.lu*)i);
	}

	/// <summary>
	/// The new pointer is stored before the old object is torn down, so the slot never holds an
	/// address that is being freed. An old value of 0 skips the teardown.
	/// </summary>
	internal unsafe static void ResetWizardHolder(std.ou* i, malVirtualMachining.ManagedMachiningWizard* _Ptr)
	{
		ulong num = (ulong)(*(long*)i);
		*(long*)i = (long)_Ptr;
		if (num != 0)
		{
			void* value = (void*)num;
			eba((malVirtualMachining.ManagedMachiningWizard*)value);
			delete((void*)num, 40uL);
		}
	}

	/// <summary>
	/// Returns the owned pointer and zeroes the slot, so the caller becomes responsible for eba and
	/// the 40-byte delete.
	/// </summary>
	internal unsafe static malVirtualMachining.ManagedMachiningWizard* ReleaseWizardHolder(std.ou* i)
	{
		long result = *(long*)i;
		*(long*)i = 0L;
		return (malVirtualMachining.ManagedMachiningWizard*)result;
	}

	internal unsafe static ulong StringVectorMaxSize(std.kj* i)
	{
		return 576460752303423487;
	}

	internal unsafe static std.lu* StringVectorAllocatorConst(std.kj* i)
	{
		return (std.lu*)(void*)i;
	}

	internal unsafe static ulong StringAllocatorMaxSize(std.lu* A_0)
	{
		return 576460752303423487;
	}

	internal unsafe static std.dk* AllocateStrings(std.lu* i, ulong _Count)
	{
		if (_Count > 576460752303423487)
		{
			ctg();
		}
		ulong num = _Count * 32;
		void* result;
		if (num >= 4096)
		{
			result = cxa(num);
		}
		else if (num != 0)
		{
			result = @new(num);
		}
		else
		{
			result = null;
		}
		return (std.dk*)result;
	}

	internal unsafe static std.lu* StringVectorAllocatorFromPairConst(std.md* i)
	{
		return (std.lu*)(void*)i;
	}

	/// <summary>
	/// The deleter half has no state, so building the pair only zeroes the pointer slot.
	/// </summary>
	internal unsafe static std.ox* ConstructWizardDeleterPair(std.ox* i, std._Zero_then_variadic_args_t A_0)
	{
		*(long*)i = 0L;
		return i;
	}

	internal unsafe static int* ForwardIntRef(int* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.ou* ConstructWizardHolder(std.ou* i, malVirtualMachining.ManagedMachiningWizard* _Ptr)
	{
		*(long*)i = (long)_Ptr;
		return i;
	}

	/// <summary>
	/// Move construction: _Right is zeroed before i takes the pointer, so only i will destroy the
	/// wizard later.
	/// </summary>
	internal unsafe static std.ou* ConstructWizardHolder(std.ou* i, std.ou* _Right)
	{
		ulong num = (ulong)(*(long*)_Right);
		*(long*)_Right = 0L;
		*(long*)i = (long)num;
		return i;
	}

	internal unsafe static std.ou* WizardHolderAddress(std.ou* _Val)
	{
		return _Val;
	}

	internal unsafe static std.oy* ForwardWizardDeleter(std.oy* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.lu* ForwardStringAllocator(std.lu* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.lx* MovePairAllocator(std.lx* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.ly** ForwardPairSlot(std.ly** _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.ly* UnwrapPairIterator(std.ly** _It)
	{
		return (std.ly*)(*(long*)_It);
	}

	internal unsafe static malVirtualMachining.ManagedMachiningWizard* ExchangeManagedWizard(malVirtualMachining.ManagedMachiningWizard** _Val, malVirtualMachining.ManagedMachiningWizard** _New_val)
	{
		long result = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (malVirtualMachining.ManagedMachiningWizard*)result;
	}

	internal unsafe static malVirtualMachining.ManagedMachiningWizard* ExchangeManagedWizardVoid(malVirtualMachining.ManagedMachiningWizard** _Val, void** _New_val)
	{
		long result = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (malVirtualMachining.ManagedMachiningWizard*)result;
	}

	internal static ulong StringByteCount(ulong _Count)
	{
		if (_Count > 576460752303423487)
		{
			ctg();
		}
		return _Count * 32;
	}

	internal unsafe static void DestroyStringGuard(std.pc* i)
	{
	}

	internal unsafe static std.oy* WizardHolderDeleter(std.ou* i)
	{
		return (std.oy*)(void*)i;
	}

	/// <summary>
	/// Copies the pointer value from j into the pair; the deleter part has no bytes of its own.
	/// </summary>
	internal unsafe static std.ox* ConstructWizardPair(std.ox* i, std._Zero_then_variadic_args_t __unnamed000, malVirtualMachining.ManagedMachiningWizard** j)
	{
		*(long*)i = *(long*)j;
		return i;
	}

	internal unsafe static std.ox* ConstructWizardPairWithDeleter(std.ox* i, std._One_then_variadic_args_t __unnamed000, std.oy* _Val1, malVirtualMachining.ManagedMachiningWizard** j)
	{
		*(long*)i = *(long*)j;
		return i;
	}

	internal unsafe static malVirtualMachining.ManagedMachiningWizard** ForwardManagedWizardSlot(malVirtualMachining.ManagedMachiningWizard** _Arg)
	{
		return _Arg;
	}

	internal unsafe static malVirtualMachining.ManagedMachiningWizard** MoveManagedWizardSlot(malVirtualMachining.ManagedMachiningWizard** _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.ly* UnfancyPairs(std.ly* _Ptr)
	{
		return _Ptr;
	}

	internal unsafe static std.ly* ForwardPair(std.ly* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// The allocator argument is ignored; cuw runs on the string at _Ptr.
	/// </summary>
	internal unsafe static void DestroyString(std.lu* __unnamed000, std.dk* _Ptr)
	{
		cuw(_Ptr);
	}

	internal unsafe static void* PairAsVoid(std.ly* _It)
	{
		return (void*)_It;
	}

	internal unsafe static void* StringAsVoid(std.dk* _It)
	{
		return (void*)_It;
	}

	internal unsafe static void* @new(ulong __unnamed000, void* _Where, h.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	internal unsafe static void* @new(ulong __unnamed000, void* _Where, n.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	/// <summary>
	/// Runs ManagedNetCommand.Init with neither a progress handler nor feed-control settings.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool InitNetCommand()
	{
		return malVirtualMachining.ManagedNetCommand.Init(null, null);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool InitNetCommand(malVirtualMachining.malProgressHandler* progressHandler, malVirtualMachining.malFeedControlSettings* settings)
	{
		return malVirtualMachining.ManagedNetCommand.Init(progressHandler, settings);
	}

	/// <summary>
	/// The parameters struct is passed by value, so the managed side gets a copy.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool SetFeedControlParams(malVirtualMachining.malFeedControlParams @params)
	{
		return malVirtualMachining.ManagedNetCommand.SetFeedControlParams(@params);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool CloseApp()
	{
		return malVirtualMachining.ManagedNetCommand.CloseApp();
	}

	internal unsafe static void* @new(ulong __unnamed000, void* _Where, v.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	/// <summary>
	/// A malTool is a single holder slot for a ManagedTool, so destroying it means destroying that
	/// holder. A zero slot does nothing.
	/// </summary>
	internal unsafe static void DestroyTool(malVirtualMachining.malTool* i)
	{
		DestroyToolHolder((std.ov*)(void*)i);
	}

	/// <summary>
	/// Each ToolSet* and ToolGet* method reads the ManagedTool pointer stored in the malTool's
	/// first 8 bytes and forwards its arguments in the same order. Some go to native er* and es*
	/// functions, others through the Managed* methods to the MillingTool.
	/// </summary>
	internal unsafe static void ToolSetName(malVirtualMachining.malTool* i, sbyte* name)
	{
		erj((malVirtualMachining.ManagedTool*)(*(long*)i), name);
	}

	internal unsafe static void ToolSetEndMillShape(malVirtualMachining.malTool* i, double diameter, double fluteHeight, double fullLength)
	{
		erk((malVirtualMachining.ManagedTool*)(*(long*)i), diameter, fluteHeight, fullLength);
	}

	internal unsafe static void ToolSetBallMillShape(malVirtualMachining.malTool* i, double diameter, double fluteHeight, double fullLength)
	{
		erl((malVirtualMachining.ManagedTool*)(*(long*)i), diameter, fluteHeight, fullLength);
	}

	internal unsafe static void ToolSetCornerRadiusShape(malVirtualMachining.malTool* i, double diameter, double cornerRadius, double fluteHeight, double fullLength)
	{
		erm((malVirtualMachining.ManagedTool*)(*(long*)i), diameter, cornerRadius, fluteHeight, fullLength);
	}

	internal unsafe static void ToolSetTaperedTipShape(malVirtualMachining.malTool* i, double cornerRadius, double taperAngle, double fluteHeight, double fullLength)
	{
		ern((malVirtualMachining.ManagedTool*)(*(long*)i), cornerRadius, taperAngle, fluteHeight, fullLength);
	}

	internal unsafe static void ToolSetGeneralShape(malVirtualMachining.malTool* i, double diameter, double cornerRadius, double fluteHeight, double fullLength, double baseAngle, double taperAngle, double distanceX, double distanceY)
	{
		ero((malVirtualMachining.ManagedTool*)(*(long*)i), diameter, cornerRadius, fluteHeight, fullLength, baseAngle, taperAngle, distanceX, distanceY);
	}

	internal unsafe static void ToolSetOutsideDiameterShape(malVirtualMachining.malTool* i, double diameter, double outsideDiameter, double fluteHeight, double fullLength)
	{
		erp((malVirtualMachining.ManagedTool*)(*(long*)i), diameter, outsideDiameter, fluteHeight, fullLength);
	}

	internal unsafe static void ToolSetTaperedShape(malVirtualMachining.malTool* i, double diameter, double cornerRadius, double taperAngle, double fluteHeight, double fullLength)
	{
		erq((malVirtualMachining.ManagedTool*)(*(long*)i), diameter, cornerRadius, taperAngle, fluteHeight, fullLength);
	}

	internal unsafe static void ToolSetShaftShape(malVirtualMachining.malTool* i, double diameter, double cornerRadius, double shaftDiameter, double fluteHeight, double fullLength)
	{
		err((malVirtualMachining.ManagedTool*)(*(long*)i), diameter, cornerRadius, shaftDiameter, fluteHeight, fullLength);
	}

	internal unsafe static void ToolSetTaperedOutsideDiameterShape(malVirtualMachining.malTool* i, double diameter, double cornerRadius, double taperAngle, double outsideDiameter, double fluteHeight, double fullLength)
	{
		ers((malVirtualMachining.ManagedTool*)(*(long*)i), diameter, cornerRadius, taperAngle, outsideDiameter, fluteHeight, fullLength);
	}

	internal unsafe static void ToolSetConvexShape(malVirtualMachining.malTool* i, double diameter, double cornerRadius, double convexRadius, double flatDiameter, double fluteHeight, double fullLength)
	{
		ert((malVirtualMachining.ManagedTool*)(*(long*)i), diameter, cornerRadius, convexRadius, flatDiameter, fluteHeight, fullLength);
	}

	internal unsafe static void ToolSetProfileRadiusShape(malVirtualMachining.malTool* i, double diameter, double cornerRadius, double profileRadius, double upperDiameter, double fluteHeight, double fullLength)
	{
		eru((malVirtualMachining.ManagedTool*)(*(long*)i), diameter, cornerRadius, profileRadius, upperDiameter, fluteHeight, fullLength);
	}

	/// <summary>
	/// The profile points arrive as a native vector of 48-byte elements, which ProfilePointAt
	/// indexes, and are passed on as that vector pointer.
	/// </summary>
	internal unsafe static void ToolSetProfilePoints(malVirtualMachining.malTool* i, std.pi* profilePoints)
	{
		erv((malVirtualMachining.ManagedTool*)(*(long*)i), profilePoints);
	}

	internal unsafe static void ToolSetFullLength(malVirtualMachining.malTool* i, double fullLength)
	{
		erw((malVirtualMachining.ManagedTool*)(*(long*)i), fullLength);
	}

	internal unsafe static void ToolSetFluteNumber(malVirtualMachining.malTool* i, int num)
	{
		erx((malVirtualMachining.ManagedTool*)(*(long*)i), num);
	}

	/// <summary>
	/// The helix, rake and relief setters reach the managed MillingTool through its GCHandle,
	/// unlike the shape setters, which call native er* functions.
	/// </summary>
	internal unsafe static void ToolSetHelixAngle(malVirtualMachining.malTool* i, double angle)
	{
		ManagedSetHelixAngle((malVirtualMachining.ManagedTool*)(*(long*)i), angle);
	}

	internal unsafe static void ToolSetRakeAngle(malVirtualMachining.malTool* i, double angle)
	{
		ManagedSetRakeAngle((malVirtualMachining.ManagedTool*)(*(long*)i), angle);
	}

	internal unsafe static void ToolSetReliefAngle(malVirtualMachining.malTool* i, double angle)
	{
		ManagedSetReliefAngle((malVirtualMachining.ManagedTool*)(*(long*)i), angle);
	}

	internal unsafe static void ToolSetOverhang(malVirtualMachining.malTool* i, double length)
	{
		esb((malVirtualMachining.ManagedTool*)(*(long*)i), length);
	}

	internal unsafe static void ToolSetHolderLength(malVirtualMachining.malTool* i, double length)
	{
		esc((malVirtualMachining.ManagedTool*)(*(long*)i), length);
	}

	internal unsafe static int ToolGetUnit(malVirtualMachining.malTool* i)
	{
		return ManagedGetUnit((malVirtualMachining.ManagedTool*)(*(long*)i));
	}

	internal unsafe static double ToolGetDiameter(malVirtualMachining.malTool* i)
	{
		return ManagedGetDiameter((malVirtualMachining.ManagedTool*)(*(long*)i));
	}

	internal unsafe static double ToolGetFluteHeight(malVirtualMachining.malTool* i)
	{
		return ManagedGetFluteHeight((malVirtualMachining.ManagedTool*)(*(long*)i));
	}

	internal unsafe static double ToolGetCornerRadius(malVirtualMachining.malTool* i)
	{
		return ManagedGetCornerRadius((malVirtualMachining.ManagedTool*)(*(long*)i));
	}

	internal unsafe static double ToolGetCornerCenterX(malVirtualMachining.malTool* i)
	{
		return ManagedGetCornerCenterX((malVirtualMachining.ManagedTool*)(*(long*)i));
	}

	internal unsafe static double ToolGetCornerCenterY(malVirtualMachining.malTool* i)
	{
		return ManagedGetCornerCenterY((malVirtualMachining.ManagedTool*)(*(long*)i));
	}

	internal unsafe static double ToolGetBaseAngle(malVirtualMachining.malTool* i)
	{
		return ManagedGetBaseAngle((malVirtualMachining.ManagedTool*)(*(long*)i));
	}

	internal unsafe static double ToolGetSideAngle(malVirtualMachining.malTool* i)
	{
		return ManagedGetSideAngle((malVirtualMachining.ManagedTool*)(*(long*)i));
	}

	internal unsafe static int ToolGetFluteNumber(malVirtualMachining.malTool* i)
	{
		return ManagedGetFluteNumber((malVirtualMachining.ManagedTool*)(*(long*)i));
	}

	internal unsafe static double ToolGetRakeAngle(malVirtualMachining.malTool* i)
	{
		return ManagedGetRakeAngle((malVirtualMachining.ManagedTool*)(*(long*)i));
	}

	internal unsafe static double ToolGetReliefAngle(malVirtualMachining.malTool* i)
	{
		return ManagedGetReliefAngle((malVirtualMachining.ManagedTool*)(*(long*)i));
	}

	internal unsafe static double ToolGetOverhang(malVirtualMachining.malTool* i)
	{
		return ManagedGetOverhang((malVirtualMachining.ManagedTool*)(*(long*)i));
	}

	internal unsafe static double ToolGetHolderLength(malVirtualMachining.malTool* i)
	{
		return ManagedGetHolderLength((malVirtualMachining.ManagedTool*)(*(long*)i));
	}

	/// <summary>
	/// The file name is a std string, not a char pointer. The bool result is whatever esv reports.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ToolSave(malVirtualMachining.malTool* i, std.dk* fileName)
	{
		return esv((malVirtualMachining.ManagedTool*)(*(long*)i), fileName);
	}

	internal unsafe static malVirtualMachining.ManagedTool* ToolHolderPointer(std.ov* i)
	{
		return (malVirtualMachining.ManagedTool*)(*(long*)i);
	}

	/// <summary>
	/// Same as DestroyManagedWizardHolder, with eri as the teardown for a 40-byte ManagedTool. The
	/// slot is left holding the old address.
	/// </summary>
	internal unsafe static void DestroyToolHolder(std.ov* i)
	{
		ulong num = (ulong)(*(long*)i);
		if (num != 0)
		{
			void* value = (void*)num;
			eri((malVirtualMachining.ManagedTool*)value);
			delete((void*)num, 40uL);
		}
	}

	internal unsafe static std.ph* ToolDeleterFromPair(std.pg* i)
	{
		return (std.ph*)(void*)i;
	}

	/// <summary>
	/// The deleter argument is not used. A null tool is skipped, and anything else gets eri and a
	/// 40-byte sized delete.
	/// </summary>
	internal unsafe static void DeleteManagedTool(std.ph* i, malVirtualMachining.ManagedTool* _Ptr)
	{
		if (_Ptr != null)
		{
			eri(_Ptr);
			delete((void*)_Ptr, 40uL);
		}
	}

	/// <summary>
	/// Always runs eri, and frees the 40 bytes only when bit 1 of A_0 is set.
	/// </summary>
	internal unsafe static void* ManagedToolScalarDelete(malVirtualMachining.ManagedTool* i, uint A_0)
	{
		eri(i);
		if ((A_0 & 1) != 0)
		{
			delete((void*)i, 40uL);
		}
		return i;
	}

	internal unsafe static std.ov* ConstructToolHolder(std.ov* i)
	{
		*(long*)i = 0L;
		return i;
	}

	/// <summary>
	/// Takes the pointer out of _Right, zeroes that slot, then ResetToolHolder stores it and
	/// destroys the previous tool. Assigning a holder to itself keeps the same tool.
	/// </summary>
	internal unsafe static std.ov* MoveAssignToolHolder(std.ov* i, std.ov* _Right)
	{
		if (i != _Right)
		{
			ulong num = (ulong)(*(long*)_Right);
			*(long*)_Right = 0L;
			ResetToolHolder(i, (malVirtualMachining.ManagedTool*)num);
		}
		return i;
	}

	internal unsafe static std.ov* ConstructToolHolder(std.ov* i, malVirtualMachining.ManagedTool* _Ptr)
	{
		*(long*)i = (long)_Ptr;
		return i;
	}

	/// <summary>
	/// Stores the new tool before tearing down the old one, so the slot never points at a tool in
	/// the middle of destruction. An old value of 0 skips eri and delete.
	/// </summary>
	internal unsafe static void ResetToolHolder(std.ov* i, malVirtualMachining.ManagedTool* _Ptr)
	{
		ulong num = (ulong)(*(long*)i);
		*(long*)i = (long)_Ptr;
		if (num != 0)
		{
			void* value = (void*)num;
			eri((malVirtualMachining.ManagedTool*)value);
			delete((void*)num, 40uL);
		}
	}

	/// <summary>
	/// Gives the pointer to the caller and zeroes the slot, so this holder will not destroy that
	/// tool.
	/// </summary>
	internal unsafe static malVirtualMachining.ManagedTool* ReleaseToolHolder(std.ov* i)
	{
		long result = *(long*)i;
		*(long*)i = 0L;
		return (malVirtualMachining.ManagedTool*)result;
	}

	internal unsafe static std.pg* ConstructToolDeleterPair(std.pg* i, std._Zero_then_variadic_args_t A_0)
	{
		*(long*)i = 0L;
		return i;
	}

	/// <summary>
	/// Move construction: _Right is zeroed first, so exactly one holder owns the tool.
	/// </summary>
	internal unsafe static std.ov* ConstructToolHolder(std.ov* i, std.ov* _Right)
	{
		ulong num = (ulong)(*(long*)_Right);
		*(long*)_Right = 0L;
		*(long*)i = (long)num;
		return i;
	}

	internal unsafe static std.ov* ToolHolderAddress(std.ov* _Val)
	{
		return _Val;
	}

	internal unsafe static std.ph* ForwardToolDeleter(std.ph* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.pg* ConstructToolPair(std.pg* i, std._Zero_then_variadic_args_t __unnamed000, malVirtualMachining.ManagedTool** j)
	{
		*(long*)i = *(long*)j;
		return i;
	}

	/// <summary>
	/// Writes the new tool pointer into the slot and returns the previous one without destroying
	/// it.
	/// </summary>
	internal unsafe static malVirtualMachining.ManagedTool* ExchangeManagedTool(malVirtualMachining.ManagedTool** _Val, malVirtualMachining.ManagedTool** _New_val)
	{
		long result = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (malVirtualMachining.ManagedTool*)result;
	}

	internal unsafe static malVirtualMachining.ManagedTool* ExchangeManagedToolVoid(malVirtualMachining.ManagedTool** _Val, void** _New_val)
	{
		long result = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (malVirtualMachining.ManagedTool*)result;
	}

	internal unsafe static std.ph* ToolHolderDeleter(std.ov* i)
	{
		return (std.ph*)(void*)i;
	}

	internal unsafe static std.pg* ConstructToolPairWithDeleter(std.pg* i, std._One_then_variadic_args_t __unnamed000, std.ph* _Val1, malVirtualMachining.ManagedTool** j)
	{
		*(long*)i = *(long*)j;
		return i;
	}

	internal unsafe static malVirtualMachining.ManagedTool** ForwardManagedToolSlot(malVirtualMachining.ManagedTool** _Arg)
	{
		return _Arg;
	}

	internal unsafe static malVirtualMachining.ManagedTool** MoveManagedToolSlot(malVirtualMachining.ManagedTool** _Arg)
	{
		return _Arg;
	}

	internal unsafe static void* @new(ulong __unnamed000, void* _Where, m.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	internal unsafe static void DestroyTriangleValue(malVirtualMachining.malTriangle* i)
	{
	}

	/// <summary>
	/// The mesh's first 8 bytes hold its element count, read as unsigned.
	/// </summary>
	internal unsafe static ulong MeshSize(malVirtualMachining.malMesh* i)
	{
		return (ulong)(*(long*)i);
	}

	/// <summary>
	/// Returns 3 for every array of this type, whatever its contents.
	/// </summary>
	internal unsafe static ulong ArraySize(std.pj* i)
	{
		return 3uL;
	}

	internal unsafe static void* @new(ulong __unnamed000, void* _Where, ae.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	/// <summary>
	/// Converts the native machine description with ManagedNetCommand.ConvertMachine, then passes
	/// the result to SetMachine on the MachiningWizard whose GCHandle sits in the
	/// ManagedMachiningWizard's first 8 bytes.
	/// </summary>
	internal unsafe static void ManagedSetMachine(malVirtualMachining.ManagedMachiningWizard* i, malVirtualMachining.malMachineData* machineData)
	{
		VirtualMachining.MachiningWizard.MachineInfo machine = malVirtualMachining.ManagedNetCommand.ConvertMachine(machineData);
		GetWizardTarget((pv*)i).SetMachine(machine);
	}

	/// <summary>
	/// Each name entry is 72 bytes, so position 2 lies at the base plus 144. There is no bounds
	/// check.
	/// </summary>
	internal unsafe static std.pq* NameEntryAt(std.pd* i, ulong _Pos)
	{
		return (std.pq*)(_Pos * 72 + (ulong)(*(long*)i));
	}

	/// <summary>
	/// Each material is 104 bytes, so position 2 lies at the base plus 208.
	/// </summary>
	internal unsafe static malVirtualMachining.malMaterial* MaterialAt(std.km* i, ulong _Pos)
	{
		return (malVirtualMachining.malMaterial*)(_Pos * 104 + (ulong)(*(long*)i));
	}

	internal unsafe static malVirtualMachining.malCutDataOptOutput* CutDataAtConst(std.kp* i, ulong _Pos)
	{
		return (malVirtualMachining.malCutDataOptOutput*)(_Pos * 120 + (ulong)(*(long*)i));
	}

	internal unsafe static VirtualMachining.MachiningWizard.MachiningWizard GetWizardFromRoot(msclr.pu* i)
	{
		return GetWizardTarget((pv*)i);
	}

	internal unsafe static msclr.pu* AssignWizardRoot(msclr.pu* i, VirtualMachining.MachiningWizard.MachiningWizard _right)
	{
		ResetWizardRoot(i, _right);
		return i;
	}

	/// <summary>
	/// Allocates a normal GCHandle, which keeps the wizard alive until the handle is freed, and
	/// stores the handle's raw value in the first 8 bytes of i. FreeWizardHandle is the matching
	/// release.
	/// </summary>
	internal unsafe static msclr.pu* ConstructWizardRoot(msclr.pu* i, VirtualMachining.MachiningWizard.MachiningWizard _ptr)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(_ptr);
		*(long*)i = (long)intPtr.ToPointer();
		return i;
	}

	internal unsafe static std.ly* PairAt(std.kq* i, ulong _Pos)
	{
		return (std.ly*)(_Pos * 16 + (ulong)(*(long*)i));
	}

	/// <summary>
	/// Rebuilds the GCHandle from the raw value in the first 8 bytes and casts its target. A slot
	/// holding 0 makes the IntPtr-to-GCHandle conversion throw InvalidOperationException, so this
	/// must not run after FreeWizardHandle.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static VirtualMachining.MachiningWizard.MachiningWizard GetWizardTarget(pv* i)
	{
		IntPtr intPtr = new IntPtr(*(long*)i);
		GCHandle gchandle = (GCHandle)intPtr;
		return (VirtualMachining.MachiningWizard.MachiningWizard)gchandle.Target;
	}

	/// <summary>
	/// Frees the GCHandle and zeroes the slot, after which the wizard can be collected if nothing
	/// else references it.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void FreeWizardHandle(pv* i)
	{
		IntPtr intPtr = new IntPtr(*(long*)i);
		GCHandle gchandle = (GCHandle)intPtr;
		gchandle.Free();
		*(long*)i = 0L;
	}

	/// <summary>
	/// Same as ConstructWizardRoot but typed for the inner slot. Calling it on a slot that already
	/// holds a handle overwrites that value without freeing the earlier handle.
	/// </summary>
	internal unsafe static pv* AllocWizardHandle(pv* i, VirtualMachining.MachiningWizard.MachiningWizard t)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(t);
		*(long*)i = (long)intPtr.ToPointer();
		return i;
	}

	/// <summary>
	/// True when the handle's target is a wizard, false when the target is null. The handle itself
	/// must still be allocated.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HasWizard(msclr.pu* i)
	{
		int num;
		if (GetWizardTarget((pv*)i) == null)
		{
			num = 0;
		}
		else
		{
			num = 1;
		}
		return (byte)num != 0;
	}

	internal unsafe static msclr.pu* ReplaceWizardRoot(msclr.pu* i, VirtualMachining.MachiningWizard.MachiningWizard _right)
	{
		ResetWizardRoot(i, _right);
		return i;
	}

	/// <summary>
	/// Does nothing when the new wizard is the one already held. Otherwise a non-null old wizard is
	/// disposed, then the handle's Target is switched to _new_ptr. The same GCHandle is kept and
	/// only its target changes, so a null _new_ptr leaves the handle allocated but empty.
	/// </summary>
	internal unsafe static void ResetWizardRoot(msclr.pu* i, VirtualMachining.MachiningWizard.MachiningWizard _new_ptr)
	{
		if (GetWizardTarget((pv*)i) != _new_ptr)
		{
			int num;
			if (GetWizardTarget((pv*)i) == null)
			{
				num = 0;
			}
			else
			{
				num = 1;
			}
			if ((byte)num != 0)
			{
				VirtualMachining.MachiningWizard.MachiningWizard machiningWizard = GetWizardTarget((pv*)i);
				if (machiningWizard != null)
				{
					((IDisposable)machiningWizard).Dispose();
				}
			}
			SetWizardTarget((pv*)i, _new_ptr);
		}
	}

	/// <summary>
	/// Changes the target of the existing handle in place; no new handle is allocated and the old
	/// target is not disposed here.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static pv* SetWizardTarget(pv* i, VirtualMachining.MachiningWizard.MachiningWizard t)
	{
		IntPtr intPtr = new IntPtr(*(long*)i);
		GCHandle gchandle = (GCHandle)intPtr;
		gchandle.Target = t;
		return i;
	}

	internal unsafe static void DestroyCharPointers(sbyte** _First, sbyte** _Last)
	{
	}

	internal unsafe static std.lv* ForwardMaterialAllocator(std.lv* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Writes the new value into the slot and returns the old material pointer.
	/// </summary>
	internal unsafe static malVirtualMachining.malMaterial* ExchangeMaterialPointer(malVirtualMachining.malMaterial** _Val, void** _New_val)
	{
		long result = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (malVirtualMachining.malMaterial*)result;
	}

	internal unsafe static std.lw* ForwardCutDataAllocator(std.lw* _Arg)
	{
		return _Arg;
	}

	internal unsafe static malVirtualMachining.malCutDataOptOutput* ExchangeCutDataPointer(malVirtualMachining.malCutDataOptOutput** _Val, void** _New_val)
	{
		long result = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (malVirtualMachining.malCutDataOptOutput*)result;
	}

	internal unsafe static std.pr* NameEntryFirst(std.pq* i)
	{
		return (std.pr*)(void*)i;
	}

	internal unsafe static void OrphanNameEntryRange(std.pd* i, std.pq* A_0, std.pq* A_1)
	{
	}

	/// <summary>
	/// The name vector's own address serves as the allocator handed to eej, which constructs _Count
	/// entries at _Dest.
	/// </summary>
	internal unsafe static std.pq* ValueInitNameEntries(std.pd* i, std.pq* _Dest, ulong _Count, std._Value_init_tag __unnamed002)
	{
		return eej(_Dest, _Count, (std.pw*)i);
	}

	internal unsafe static void OrphanMaterialRange(std.km* i, malVirtualMachining.malMaterial* A_0, malVirtualMachining.malMaterial* A_1)
	{
	}

	internal unsafe static malVirtualMachining.malMaterial* ValueInitMaterials(std.km* i, malVirtualMachining.malMaterial* _Dest, ulong _Count, std._Value_init_tag __unnamed002)
	{
		return eek(_Dest, _Count, (std.lv*)i);
	}

	internal unsafe static std.lv* MaterialAllocatorSelf(std.lv* i)
	{
		return i;
	}

	internal unsafe static void OrphanCutDataRange(std.kp* i, malVirtualMachining.malCutDataOptOutput* A_0, malVirtualMachining.malCutDataOptOutput* A_1)
	{
	}

	internal unsafe static malVirtualMachining.malCutDataOptOutput* ValueInitCutData(std.kp* i, malVirtualMachining.malCutDataOptOutput* _Dest, ulong _Count, std._Value_init_tag __unnamed002)
	{
		return eel(_Dest, _Count, (std.lw*)i);
	}

	internal unsafe static std.lw* CutDataAllocatorSelf(std.lw* i)
	{
		return i;
	}

	internal unsafe static std.pw* NameEntryAllocator(std.pd* i)
	{
		return (std.pw*)(void*)i;
	}

	internal unsafe static std.pw* NameEntryAllocatorFromPair(std.px* i)
	{
		return (std.pw*)(void*)i;
	}

	internal unsafe static sbyte* UnwrapCharIterator(sbyte** _It)
	{
		return (sbyte*)(*(long*)_It);
	}

	internal unsafe static malVirtualMachining.malSpindleInterfaceType* ForwardSpindleType(malVirtualMachining.malSpindleInterfaceType* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.dk* ForwardStringArg(std.dk* _Arg)
	{
		return _Arg;
	}

	internal unsafe static malVirtualMachining.malSpindleInterfaceType* MoveSpindleType(malVirtualMachining.malSpindleInterfaceType* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.pr* ForwardNameKey(std.pr* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.lv* MoveMaterialAllocator(std.lv* _Arg)
	{
		return _Arg;
	}

	internal unsafe static malVirtualMachining.malMaterial** ForwardMaterialSlot(malVirtualMachining.malMaterial** _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.lw* MoveCutDataAllocator(std.lw* _Arg)
	{
		return _Arg;
	}

	internal unsafe static malVirtualMachining.malCutDataOptOutput** ForwardCutDataSlot(malVirtualMachining.malCutDataOptOutput** _Arg)
	{
		return _Arg;
	}

	internal unsafe static void DestroyNameGuard(std.py* i)
	{
	}

	internal unsafe static std.ps* NameKeyString(std.pr* i)
	{
		return (std.ps*)(void*)i;
	}

	/// <summary>
	/// MoveNameEntries and MoveNameEntriesTagged both call egl with the vector address as
	/// allocator; the tag argument changes nothing.
	/// </summary>
	internal unsafe static void MoveNameEntries(std.pd* i, std.pq* _First, std.pq* _Last, std.pq* _Dest)
	{
		egl(_First, _Last, _Dest, (std.pw*)i);
	}

	/// <summary>
	/// ulong.MaxValue/72 rounded down: 256204778801521550 times 72 is 18446744073709551600, so no
	/// allowed count wraps.
	/// </summary>
	internal unsafe static ulong NameListMaxSize(std.pd* i)
	{
		return 256204778801521550uL;
	}

	internal unsafe static std.pq* AllocateNameEntries(std.pw* i, ulong _Count)
	{
		if (_Count > 256204778801521550)
		{
			ctg();
		}
		ulong num = _Count * 72;
		void* result;
		if (num >= 4096)
		{
			result = cxa(num);
		}
		else if (num != 0)
		{
			result = @new(num);
		}
		else
		{
			result = null;
		}
		return (std.pq*)result;
	}

	internal unsafe static void MoveMaterials(std.km* i, malVirtualMachining.malMaterial* _First, malVirtualMachining.malMaterial* _Last, malVirtualMachining.malMaterial* _Dest)
	{
		egn(_First, _Last, _Dest, (std.lv*)i);
	}

	/// <summary>
	/// ulong.MaxValue/104 rounded down: 177372539170284150 times 104 is 18446744073709551600.
	/// </summary>
	internal unsafe static ulong MaterialVectorMaxSize(std.km* i)
	{
		return 177372539170284150uL;
	}

	internal unsafe static malVirtualMachining.malMaterial* AllocateMaterials(std.lv* i, ulong _Count)
	{
		if (_Count > 177372539170284150)
		{
			ctg();
		}
		ulong num = _Count * 104;
		void* result;
		if (num >= 4096)
		{
			result = cxa(num);
		}
		else if (num != 0)
		{
			result = @new(num);
		}
		else
		{
			result = null;
		}
		return (malVirtualMachining.malMaterial*)result;
	}

	internal unsafe static void MoveCutData(std.kp* i, malVirtualMachining.malCutDataOptOutput* _First, malVirtualMachining.malCutDataOptOutput* _Last, malVirtualMachining.malCutDataOptOutput* _Dest)
	{
		egp(_First, _Last, _Dest, (std.lw*)i);
	}

	/// <summary>
	/// ulong.MaxValue/120 rounded down: 153722867280912930 times 120 is 18446744073709551600.
	/// </summary>
	internal unsafe static ulong CutDataVectorMaxSize(std.kp* i)
	{
		return 153722867280912930uL;
	}

	internal unsafe static malVirtualMachining.malCutDataOptOutput* AllocateCutData(std.lw* i, ulong _Count)
	{
		if (_Count > 153722867280912930)
		{
			ctg();
		}
		ulong num = _Count * 120;
		void* result;
		if (num >= 4096)
		{
			result = cxa(num);
		}
		else if (num != 0)
		{
			result = @new(num);
		}
		else
		{
			result = null;
		}
		return (malVirtualMachining.malCutDataOptOutput*)result;
	}

	internal unsafe static std.pw* NameEntryAllocatorConst(std.pd* i)
	{
		return (std.pw*)(void*)i;
	}

	internal unsafe static void MoveNameEntriesTagged(std.pd* i, std.pq* _First, std.pq* _Last, std.pq* _Dest, std.cr __unnamed003)
	{
		egl(_First, _Last, _Dest, (std.pw*)i);
	}

	internal unsafe static ulong NameEntryAllocatorMaxSize(std.pw* A_0)
	{
		return 256204778801521550uL;
	}

	internal unsafe static std.lv* MaterialAllocatorConst(std.km* i)
	{
		return (std.lv*)(void*)i;
	}

	internal unsafe static void MoveMaterialsTagged(std.km* i, malVirtualMachining.malMaterial* _First, malVirtualMachining.malMaterial* _Last, malVirtualMachining.malMaterial* _Dest, std.cr __unnamed003)
	{
		egn(_First, _Last, _Dest, (std.lv*)i);
	}

	internal unsafe static ulong MaterialAllocatorMaxSize(std.lv* A_0)
	{
		return 177372539170284150uL;
	}

	internal unsafe static std.lw* CutDataAllocatorConst(std.kp* i)
	{
		return (std.lw*)(void*)i;
	}

	internal unsafe static void MoveCutDataTagged(std.kp* i, malVirtualMachining.malCutDataOptOutput* _First, malVirtualMachining.malCutDataOptOutput* _Last, malVirtualMachining.malCutDataOptOutput* _Dest, std.cr __unnamed003)
	{
		egp(_First, _Last, _Dest, (std.lw*)i);
	}

	internal unsafe static ulong CutDataAllocatorMaxSize(std.lw* A_0)
	{
		return 153722867280912930uL;
	}

	internal unsafe static std.pw* NameEntryAllocatorFromPairConst(std.px* i)
	{
		return (std.pw*)(void*)i;
	}

	internal unsafe static std.lv* MaterialAllocatorFromPairConst(std.mf* i)
	{
		return (std.lv*)(void*)i;
	}

	internal unsafe static std.lw* CutDataAllocatorFromPairConst(std.mg* i)
	{
		return (std.lw*)(void*)i;
	}

	internal unsafe static std.ps* ForwardNameString(std.ps* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// The name string is handled as a std.dk string. With the same-object check, assigning a name
	/// to itself does nothing; otherwise cva runs before cvh.
	/// </summary>
	internal unsafe static std.ps* MoveAssignNameString(std.ps* i, std.ps* _Right)
	{
		if (i != _Right)
		{
			cva((std.dk*)(void*)i);
			cvh((std.dk*)(void*)i, (std.dk*)(void*)_Right);
		}
		return i;
	}

	internal unsafe static std.pq* UnfancyNameEntries(std.pq* _Ptr)
	{
		return _Ptr;
	}

	/// <summary>
	/// Counts above 256204778801521550 go to ctg before the multiply. Otherwise, for example, 2
	/// entries give 144 bytes.
	/// </summary>
	internal static ulong NameEntryByteCount(ulong _Count)
	{
		if (_Count > 256204778801521550)
		{
			ctg();
		}
		return _Count * 72;
	}

	/// <summary>
	/// Counts above ulong.MaxValue/104 go to ctg. Otherwise, for example, 3 materials give 312
	/// bytes.
	/// </summary>
	internal static ulong MaterialByteCount(ulong _Count)
	{
		if (_Count > 177372539170284150)
		{
			ctg();
		}
		return _Count * 104;
	}

	/// <summary>
	/// Counts above ulong.MaxValue/120 go to ctg. Otherwise, for example, 4 elements give 480
	/// bytes.
	/// </summary>
	internal static ulong CutDataByteCount(ulong _Count)
	{
		if (_Count > 153722867280912930)
		{
			ctg();
		}
		return _Count * 120;
	}

	internal unsafe static std.pq* UnwrapNameEntryIterator(std.pq** _It)
	{
		return (std.pq*)(*(long*)_It);
	}

	internal unsafe static malVirtualMachining.malMaterial* UnwrapMaterialIterator(malVirtualMachining.malMaterial** _It)
	{
		return (malVirtualMachining.malMaterial*)(*(long*)_It);
	}

	internal unsafe static malVirtualMachining.malCutDataOptOutput* UnwrapCutDataIterator(malVirtualMachining.malCutDataOptOutput** _It)
	{
		return (malVirtualMachining.malCutDataOptOutput*)(*(long*)_It);
	}

	internal unsafe static std.ka* NameStringTuple(std.ps* i)
	{
		return (std.ka*)(void*)i;
	}

	/// <summary>
	/// Copies the 4-byte enum value into the storage and returns it.
	/// </summary>
	internal unsafe static std.qd* ConstructSpindleValue(std.qd* i, malVirtualMachining.malSpindleInterfaceType* _Arg)
	{
		*(int*)i = *(int*)_Arg;
		return i;
	}

	internal unsafe static std.ka* ForwardTuple(std.ka* _Arg)
	{
		return _Arg;
	}

	internal unsafe static malVirtualMachining.malCutDataOptOutput* UnfancyCutData(malVirtualMachining.malCutDataOptOutput* _Ptr)
	{
		return _Ptr;
	}

	internal unsafe static std.pq* ForwardNameEntry(std.pq* _Arg)
	{
		return _Arg;
	}

	internal unsafe static malVirtualMachining.malMaterial* ForwardMaterial(malVirtualMachining.malMaterial* _Arg)
	{
		return _Arg;
	}

	internal unsafe static malVirtualMachining.malCutDataOptOutput* ForwardCutData(malVirtualMachining.malCutDataOptOutput* _Arg)
	{
		return _Arg;
	}

	internal unsafe static malVirtualMachining.malCutDataOptOutput* LoadCutDataPointer(malVirtualMachining.malCutDataOptOutput** _Val)
	{
		return (malVirtualMachining.malCutDataOptOutput*)(*(long*)_Val);
	}

	internal unsafe static void* NameEntryAsVoid(std.pq* _It)
	{
		return (void*)_It;
	}

	internal unsafe static void* MaterialAsVoid(malVirtualMachining.malMaterial* _It)
	{
		return (void*)_It;
	}

	internal unsafe static void* CutDataAsVoid(malVirtualMachining.malCutDataOptOutput* _It)
	{
		return (void*)_It;
	}

	internal unsafe static std.pq* MoveNameEntry(std.pq* _Arg)
	{
		return _Arg;
	}

	internal unsafe static malVirtualMachining.malMaterial* MoveMaterial(malVirtualMachining.malMaterial* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// The allocator is ignored; egy builds the material at _Ptr from the one at i.
	/// </summary>
	internal unsafe static void ConstructMaterial(std.lv* __unnamed000, malVirtualMachining.malMaterial* _Ptr, malVirtualMachining.malMaterial* i)
	{
		egy(_Ptr, i);
	}

	internal unsafe static malVirtualMachining.malCutDataOptOutput* MoveCutDataValue(malVirtualMachining.malCutDataOptOutput* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Writes 0 into the 4-byte value, the default for this spindle storage.
	/// </summary>
	internal unsafe static std.qd* ConstructEmptySpindleValue(std.qd* i)
	{
		*(int*)i = 0;
		return i;
	}

	internal unsafe static std.ka* ConstructTupleExact(std.ka* i, std._Exact_args_t A_0)
	{
		return i;
	}

	/// <summary>
	/// ConstructNameValue and ConstructNameString both run cuw on the storage viewed as a std.dk
	/// string.
	/// </summary>
	internal unsafe static std.pt* ConstructNameValue(std.pt* i)
	{
		cuw((std.dk*)(void*)i);
		return i;
	}

	internal unsafe static std.ps* ConstructNameString(std.ps* i)
	{
		cuw((std.dk*)(void*)i);
		return i;
	}

	internal unsafe static void* @new(ulong __unnamed000, void* _Where, d.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	/// <summary>
	/// Appends a copy of the move through eij; the vector may reallocate, so element pointers taken
	/// earlier with MoveAt may no longer be valid.
	/// </summary>
	internal unsafe static void AppendMove(std.ki* i, malVirtualMachining.malCNCMove* _Val)
	{
		eij(i, _Val);
	}

	/// <summary>
	/// Each simulation record is 280 bytes, so position 2 lies at the base plus 560. There is no
	/// bounds check.
	/// </summary>
	internal unsafe static malVirtualMachining.malSimulationData* SimulationDataAt(std.pf* i, ulong _Pos)
	{
		return (malVirtualMachining.malSimulationData*)(_Pos * 280 + (ulong)(*(long*)i));
	}

	/// <summary>
	/// ZoneAt and ZoneAtConst compute the same address: 32-byte zones, so position 3 is the base
	/// plus 96.
	/// </summary>
	internal unsafe static malVirtualMachining.malEngagementZone* ZoneAt(std.kg* i, ulong _Pos)
	{
		return (malVirtualMachining.malEngagementZone*)(_Pos * 32 + (ulong)(*(long*)i));
	}

	internal unsafe static malVirtualMachining.malEngagementZone* ZoneAtConst(std.kg* i, ulong _Pos)
	{
		return (malVirtualMachining.malEngagementZone*)(_Pos * 32 + (ulong)(*(long*)i));
	}

	/// <summary>
	/// Each engagement record is 144 bytes, so position 2 lies at the base plus 288.
	/// </summary>
	internal unsafe static malVirtualMachining.malEngagementData* EngagementAt(std.kh* i, ulong _Pos)
	{
		return (malVirtualMachining.malEngagementData*)(_Pos * 144 + (ulong)(*(long*)i));
	}

	internal unsafe static malVirtualMachining.malEngagementData* EngagementAtConst(std.kh* i, ulong _Pos)
	{
		return (malVirtualMachining.malEngagementData*)(_Pos * 144 + (ulong)(*(long*)i));
	}

	/// <summary>
	/// Elements here are whole double vectors of 24 bytes each, so position 2 lies at the base plus
	/// 48.
	/// </summary>
	internal unsafe static std.kk* DoubleVectorAt(std.pe* i, ulong _Pos)
	{
		return (std.kk*)(_Pos * 24 + (ulong)(*(long*)i));
	}

	internal unsafe static double* DoubleAtConst(std.kk* i, ulong _Pos)
	{
		return (double*)(_Pos * 8 + (ulong)(*(long*)i));
	}

	/// <summary>
	/// Power-torque records are 48 bytes each, so position 2 lies at the base plus 96.
	/// </summary>
	internal unsafe static malVirtualMachining.malPowerTorqueData* PowerTorqueAt(std.kr* i, ulong _Pos)
	{
		return (malVirtualMachining.malPowerTorqueData*)(_Pos * 48 + (ulong)(*(long*)i));
	}

	internal unsafe static malVirtualMachining.malPowerTorqueData* PowerTorqueAtConst(std.kr* i, ulong _Pos)
	{
		return (malVirtualMachining.malPowerTorqueData*)(_Pos * 48 + (ulong)(*(long*)i));
	}

	internal unsafe static void OrphanMoveRange(std.ki* i, malVirtualMachining.malCNCMove* A_0, malVirtualMachining.malCNCMove* A_1)
	{
	}

	/// <summary>
	/// ulong.MaxValue/160 rounded down: 115292150460684697 times 160 is 18446744073709551520.
	/// </summary>
	internal unsafe static ulong MoveVectorMaxSize(std.ki* i)
	{
		return 115292150460684697uL;
	}

	internal unsafe static std.lt* MoveAllocatorConst(std.ki* i)
	{
		return (std.lt*)(void*)i;
	}

	internal unsafe static void RelocateMoves(std.ki* i, malVirtualMachining.malCNCMove* _First, malVirtualMachining.malCNCMove* _Last, malVirtualMachining.malCNCMove* _Dest)
	{
		ekb(_First, _Last, _Dest, (std.lt*)i);
	}

	internal unsafe static ulong MoveAllocatorMaxSize(std.lt* A_0)
	{
		return 115292150460684697uL;
	}

	internal unsafe static malVirtualMachining.malCNCMove* AllocateMoves(std.lt* i, ulong _Count)
	{
		if (_Count > 115292150460684697)
		{
			ctg();
		}
		ulong num = _Count * 160;
		void* result;
		if (num >= 4096)
		{
			result = cxa(num);
		}
		else if (num != 0)
		{
			result = @new(num);
		}
		else
		{
			result = null;
		}
		return (malVirtualMachining.malCNCMove*)result;
	}

	internal unsafe static std.lt* MoveAllocatorFromPairConst(std.mc* i)
	{
		return (std.lt*)(void*)i;
	}

	internal unsafe static void RelocateMovesTagged(std.ki* i, malVirtualMachining.malCNCMove* _First, malVirtualMachining.malCNCMove* _Last, malVirtualMachining.malCNCMove* _Dest, std.cr __unnamed003)
	{
		ekb(_First, _Last, _Dest, (std.lt*)i);
	}

	internal unsafe static malVirtualMachining.malCNCMove* ForwardMove(malVirtualMachining.malCNCMove* _Arg)
	{
		return _Arg;
	}

	internal unsafe static malVirtualMachining.malCNCMove* UnfancyMoves(malVirtualMachining.malCNCMove* _Ptr)
	{
		return _Ptr;
	}

	internal unsafe static std.kk* DoubleVectorAddress(std.kk* _Val)
	{
		return _Val;
	}

	internal unsafe static void SwapDoubleAllocators(std.kl* _Left, std.kl* _Right)
	{
	}

	/// <summary>
	/// A default forward_iterator_tag is passed so that eli is called with the overload for that
	/// iterator category.
	/// </summary>
	internal unsafe static void AssignDoubleRange(std.kk* i, double* _First, double* _Last)
	{
		std.forward_iterator_tag forward_iterator_tag = default(std.forward_iterator_tag);
		eli(i, _First, _Last, forward_iterator_tag);
	}

	internal unsafe static double* UnwrapDoubleIteratorForAssign(double** _It)
	{
		return (double*)(*(long*)_It);
	}

	/// <summary>
	/// Counts above ulong.MaxValue/160 go to ctg. Otherwise, for example, 2 moves give 320 bytes.
	/// </summary>
	internal static ulong MoveByteCount(ulong _Count)
	{
		if (_Count > 115292150460684697)
		{
			ctg();
		}
		return _Count * 160;
	}

	internal unsafe static malVirtualMachining.malCNCMove* UnwrapMoveIterator(malVirtualMachining.malCNCMove** _It)
	{
		return (malVirtualMachining.malCNCMove*)(*(long*)_It);
	}

	internal unsafe static void DestroyMoveGuard(std.qh* i)
	{
	}

	/// <summary>
	/// Unlike RelocateMoves, returns what ekb gives back, which callers can use as the end of the
	/// written range.
	/// </summary>
	internal unsafe static malVirtualMachining.malCNCMove* RelocateMovesCopy(std.ki* i, malVirtualMachining.malCNCMove* _First, malVirtualMachining.malCNCMove* _Last, malVirtualMachining.malCNCMove* _Dest)
	{
		return ekb(_First, _Last, _Dest, (std.lt*)i);
	}

	internal unsafe static void OrphanSimulationRange(std.pf* i, malVirtualMachining.malSimulationData* A_0, malVirtualMachining.malSimulationData* A_1)
	{
	}

	internal unsafe static void DestroySimulationRange(std.pf* i, malVirtualMachining.malSimulationData* _First, malVirtualMachining.malSimulationData* _Last)
	{
	}

	internal unsafe static malVirtualMachining.malSimulationData* ValueInitSimulationData(std.pf* i, malVirtualMachining.malSimulationData* _Dest, ulong _Count, std._Value_init_tag __unnamed002)
	{
		return elm(_Dest, _Count, (std.qi*)i);
	}

	internal unsafe static void OrphanZoneRange(std.kg* i, malVirtualMachining.malEngagementZone* A_0, malVirtualMachining.malEngagementZone* A_1)
	{
	}

	internal unsafe static malVirtualMachining.malEngagementZone* ValueInitZones(std.kg* i, malVirtualMachining.malEngagementZone* _Dest, ulong _Count, std._Value_init_tag __unnamed002)
	{
		return eln(_Dest, _Count, (std.lr*)i);
	}

	internal unsafe static void OrphanEngagementRange(std.kh* i, malVirtualMachining.malEngagementData* A_0, malVirtualMachining.malEngagementData* A_1)
	{
	}

	internal unsafe static malVirtualMachining.malEngagementData* ValueInitEngagements(std.kh* i, malVirtualMachining.malEngagementData* _Dest, ulong _Count, std._Value_init_tag __unnamed002)
	{
		return elo(_Dest, _Count, (std.ls*)i);
	}

	internal unsafe static void OrphanDoubleVectorRange(std.pe* i, std.kk* A_0, std.kk* A_1)
	{
	}

	internal unsafe static std.kk* ValueInitDoubleVectors(std.pe* i, std.kk* _Dest, ulong _Count, std._Value_init_tag __unnamed002)
	{
		return elq(_Dest, _Count, (std.qj*)i);
	}

	internal unsafe static void OrphanDoubleRange(std.kk* i, double* A_0, double* A_1)
	{
	}

	internal unsafe static double* ValueInitDoubles(std.kk* i, double* _Dest, ulong _Count, std._Value_init_tag __unnamed002)
	{
		return elr(_Dest, _Count, (std.kl*)i);
	}

	internal unsafe static void OrphanPowerTorqueRange(std.kr* i, malVirtualMachining.malPowerTorqueData* A_0, malVirtualMachining.malPowerTorqueData* A_1)
	{
	}

	internal unsafe static malVirtualMachining.malPowerTorqueData* ValueInitPowerTorques(std.kr* i, malVirtualMachining.malPowerTorqueData* _Dest, ulong _Count, std._Value_init_tag __unnamed002)
	{
		return els(_Dest, _Count, (std.ks*)i);
	}

	internal unsafe static std.qi* SimulationAllocator(std.pf* i)
	{
		return (std.qi*)(void*)i;
	}

	internal unsafe static std.qj* DoubleVectorAllocator(std.pe* i)
	{
		return (std.qj*)(void*)i;
	}

	internal unsafe static std.qi* SimulationAllocatorFromPair(std.qk* i)
	{
		return (std.qi*)(void*)i;
	}

	internal unsafe static std.qj* DoubleVectorAllocatorFromPair(std.ql* i)
	{
		return (std.qj*)(void*)i;
	}

	internal unsafe static void* MoveAsVoid(malVirtualMachining.malCNCMove* _It)
	{
		return (void*)_It;
	}

	internal unsafe static void DestroyDoublePointers(double** _First, double** _Last)
	{
	}

	internal unsafe static malVirtualMachining.malCNCMove* MoveMoveValue(malVirtualMachining.malCNCMove* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void DestroySimulationData(malVirtualMachining.malSimulationData* _First, malVirtualMachining.malSimulationData* _Last, std.qi* _Al)
	{
	}

	internal unsafe static void DestroyZoneGuard(std.qn* i)
	{
	}

	internal unsafe static void DestroyEngagementGuard(std.qo* i)
	{
	}

	internal unsafe static void DestroyDoubleVectorGuard(std.qp* i)
	{
	}

	internal unsafe static void RelocateSimulationData(std.pf* i, malVirtualMachining.malSimulationData* _First, malVirtualMachining.malSimulationData* _Last, malVirtualMachining.malSimulationData* _Dest)
	{
		eow(_First, _Last, _Dest, (std.qi*)i);
	}

	/// <summary>
	/// ulong.MaxValue/280 rounded down: 65881228834676970 times 280 is 18446744073709551600.
	/// </summary>
	internal unsafe static ulong SimulationVectorMaxSize(std.pf* i)
	{
		return 65881228834676970uL;
	}

	internal unsafe static malVirtualMachining.malSimulationData* AllocateSimulationData(std.qi* i, ulong _Count)
	{
		if (_Count > 65881228834676970)
		{
			ctg();
		}
		ulong num = _Count * 280;
		void* result;
		if (num >= 4096)
		{
			result = cxa(num);
		}
		else if (num != 0)
		{
			result = @new(num);
		}
		else
		{
			result = null;
		}
		return (malVirtualMachining.malSimulationData*)result;
	}

	internal unsafe static void RelocateZones(std.kg* i, malVirtualMachining.malEngagementZone* _First, malVirtualMachining.malEngagementZone* _Last, malVirtualMachining.malEngagementZone* _Dest)
	{
		eoy(_First, _Last, _Dest, (std.lr*)i);
	}

	/// <summary>
	/// ulong.MaxValue/32 rounded down, the same bound the string vectors use, because both element
	/// types are 32 bytes.
	/// </summary>
	internal unsafe static ulong ZoneVectorMaxSize(std.kg* i)
	{
		return 576460752303423487uL;
	}

	internal unsafe static malVirtualMachining.malEngagementZone* AllocateZones(std.lr* i, ulong _Count)
	{
		if (_Count > 576460752303423487)
		{
			ctg();
		}
		ulong num = _Count * 32;
		void* result;
		if (num >= 4096)
		{
			result = cxa(num);
		}
		else if (num != 0)
		{
			result = @new(num);
		}
		else
		{
			result = null;
		}
		return (malVirtualMachining.malEngagementZone*)result;
	}

	internal unsafe static void RelocateEngagements(std.kh* i, malVirtualMachining.malEngagementData* _First, malVirtualMachining.malEngagementData* _Last, malVirtualMachining.malEngagementData* _Dest)
	{
		epa(_First, _Last, _Dest, (std.ls*)i);
	}

	/// <summary>
	/// ulong.MaxValue/144 rounded down: 128102389400760775 times 144 is 18446744073709551600.
	/// </summary>
	internal unsafe static ulong EngagementVectorMaxSize(std.kh* i)
	{
		return 128102389400760775uL;
	}

	internal unsafe static malVirtualMachining.malEngagementData* AllocateEngagements(std.ls* i, ulong _Count)
	{
		if (_Count > 128102389400760775)
		{
			ctg();
		}
		ulong num = _Count * 144;
		void* result;
		if (num >= 4096)
		{
			result = cxa(num);
		}
		else if (num != 0)
		{
			result = @new(num);
		}
		else
		{
			result = null;
		}
		return (malVirtualMachining.malEngagementData*)result;
	}

	internal unsafe static void RelocateDoubleVectors(std.pe* i, std.kk* _First, std.kk* _Last, std.kk* _Dest)
	{
		epc(_First, _Last, _Dest, (std.qj*)i);
	}

	/// <summary>
	/// ulong.MaxValue/24 rounded down: 768614336404564650 times 24 is 18446744073709551600.
	/// </summary>
	internal unsafe static ulong DoubleVectorListMaxSize(std.pe* i)
	{
		return 768614336404564650uL;
	}

	internal unsafe static std.kk* AllocateDoubleVectors(std.qj* i, ulong _Count)
	{
		if (_Count > 768614336404564650)
		{
			ctg();
		}
		ulong num = _Count * 24;
		void* result;
		if (num >= 4096)
		{
			result = cxa(num);
		}
		else if (num != 0)
		{
			result = @new(num);
		}
		else
		{
			result = null;
		}
		return (std.kk*)result;
	}

	internal unsafe static void RelocateDoubles(std.kk* i, double* _First, double* _Last, double* _Dest)
	{
		epe(_First, _Last, _Dest, (std.kl*)i);
	}

	internal unsafe static void RelocatePowerTorques(std.kr* i, malVirtualMachining.malPowerTorqueData* _First, malVirtualMachining.malPowerTorqueData* _Last, malVirtualMachining.malPowerTorqueData* _Dest)
	{
		epg(_First, _Last, _Dest, (std.ks*)i);
	}

	internal unsafe static std.qi* SimulationAllocatorConst(std.pf* i)
	{
		return (std.qi*)(void*)i;
	}

	internal unsafe static void RelocateSimulationDataTagged(std.pf* i, malVirtualMachining.malSimulationData* _First, malVirtualMachining.malSimulationData* _Last, malVirtualMachining.malSimulationData* _Dest, std.cr __unnamed003)
	{
		eow(_First, _Last, _Dest, (std.qi*)i);
	}

	internal unsafe static ulong SimulationAllocatorMaxSize(std.qi* A_0)
	{
		return 65881228834676970uL;
	}

	internal unsafe static std.lr* ZoneAllocatorConst(std.kg* i)
	{
		return (std.lr*)(void*)i;
	}

	internal unsafe static void RelocateZonesTagged(std.kg* i, malVirtualMachining.malEngagementZone* _First, malVirtualMachining.malEngagementZone* _Last, malVirtualMachining.malEngagementZone* _Dest, std.cr __unnamed003)
	{
		eoy(_First, _Last, _Dest, (std.lr*)i);
	}

	internal unsafe static ulong ZoneAllocatorMaxSize(std.lr* A_0)
	{
		return 576460752303423487uL;
	}

	internal unsafe static std.ls* EngagementAllocatorConst(std.kh* i)
	{
		return (std.ls*)(void*)i;
	}

	internal unsafe static void RelocateEngagementsTagged(std.kh* i, malVirtualMachining.malEngagementData* _First, malVirtualMachining.malEngagementData* _Last, malVirtualMachining.malEngagementData* _Dest, std.cr __unnamed003)
	{
		epa(_First, _Last, _Dest, (std.ls*)i);
	}

	internal unsafe static ulong EngagementAllocatorMaxSize(std.ls* A_0)
	{
		return 128102389400760775uL;
	}

	internal unsafe static std.qj* DoubleVectorAllocatorConst(std.pe* i)
	{
		return (std.qj*)(void*)i;
	}

	internal unsafe static void RelocateDoubleVectorsTagged(std.pe* i, std.kk* _First, std.kk* _Last, std.kk* _Dest, std.cr __unnamed003)
	{
		epc(_First, _Last, _Dest, (std.qj*)i);
	}

	internal unsafe static ulong DoubleVectorAllocatorMaxSize(std.qj* A_0)
	{
		return 768614336404564650uL;
	}

	internal unsafe static void RelocateDoublesTagged(std.kk* i, double* _First, double* _Last, double* _Dest, std.cr __unnamed003)
	{
		epe(_First, _Last, _Dest, (std.kl*)i);
	}

	internal unsafe static void RelocatePowerTorquesTagged(std.kr* i, malVirtualMachining.malPowerTorqueData* _First, malVirtualMachining.malPowerTorqueData* _Last, malVirtualMachining.malPowerTorqueData* _Dest, std.cr __unnamed003)
	{
		epg(_First, _Last, _Dest, (std.ks*)i);
	}

	internal unsafe static std.qi* SimulationAllocatorFromPairConst(std.qk* i)
	{
		return (std.qi*)(void*)i;
	}

	internal unsafe static std.lr* ZoneAllocatorFromPairConst(std.ma* i)
	{
		return (std.lr*)(void*)i;
	}

	internal unsafe static std.ls* EngagementAllocatorFromPairConst(std.mb* i)
	{
		return (std.ls*)(void*)i;
	}

	internal unsafe static std.qj* DoubleVectorAllocatorFromPairConst(std.ql* i)
	{
		return (std.qj*)(void*)i;
	}

	internal unsafe static double* UnfancyDoubleRange(double* _Ptr)
	{
		return _Ptr;
	}

	/// <summary>
	/// Copies rather than moves, through epk, with the vector address as allocator. Returns what
	/// epk returns.
	/// </summary>
	internal unsafe static double* CopyDoubles(std.kk* i, double* _First, double* _Last, double* _Dest)
	{
		return epk(_First, _Last, _Dest, (std.kl*)i);
	}

	internal unsafe static malVirtualMachining.malCNCMove* ForwardMoveValue(malVirtualMachining.malCNCMove* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.kk* UnfancyDoubleVectors(std.kk* _Ptr)
	{
		return _Ptr;
	}

	/// <summary>
	/// The allocator is ignored; dcp tears down the one inner vector at _Ptr.
	/// </summary>
	internal unsafe static void DestroyDoubleVectorElement(std.qj* __unnamed000, std.kk* _Ptr)
	{
		dcp(_Ptr);
	}

	/// <summary>
	/// Counts above ulong.MaxValue/280 go to ctg. Otherwise, for example, 3 records give 840 bytes.
	/// </summary>
	internal static ulong SimulationByteCount(ulong _Count)
	{
		if (_Count > 65881228834676970)
		{
			ctg();
		}
		return _Count * 280;
	}

	/// <summary>
	/// Counts above ulong.MaxValue/144 go to ctg. Otherwise, for example, 5 records give 720 bytes.
	/// </summary>
	internal static ulong EngagementByteCount(ulong _Count)
	{
		if (_Count > 128102389400760775)
		{
			ctg();
		}
		return _Count * 144;
	}

	/// <summary>
	/// Counts above ulong.MaxValue/24 go to ctg. Otherwise, for example, 10 inner vectors give 240
	/// bytes.
	/// </summary>
	internal static ulong DoubleVectorByteCount(ulong _Count)
	{
		if (_Count > 768614336404564650)
		{
			ctg();
		}
		return _Count * 24;
	}

	internal unsafe static malVirtualMachining.malSimulationData* UnwrapSimulationIterator(malVirtualMachining.malSimulationData** _It)
	{
		return (malVirtualMachining.malSimulationData*)(*(long*)_It);
	}

	internal unsafe static malVirtualMachining.malEngagementZone* UnwrapZoneIterator(malVirtualMachining.malEngagementZone** _It)
	{
		return (malVirtualMachining.malEngagementZone*)(*(long*)_It);
	}

	internal unsafe static malVirtualMachining.malEngagementData* UnwrapEngagementIterator(malVirtualMachining.malEngagementData** _It)
	{
		return (malVirtualMachining.malEngagementData*)(*(long*)_It);
	}

	internal unsafe static std.kk* UnwrapDoubleVectorIterator(std.kk** _It)
	{
		return (std.kk*)(*(long*)_It);
	}

	internal unsafe static double* UnwrapDoubleIteratorForMove(double** _It)
	{
		return (double*)(*(long*)_It);
	}

	internal unsafe static malVirtualMachining.malPowerTorqueData* UnwrapPowerTorqueIteratorForMove(malVirtualMachining.malPowerTorqueData** _It)
	{
		return (malVirtualMachining.malPowerTorqueData*)(*(long*)_It);
	}

	/// <summary>
	/// Always runs dcp on the vector, then frees its 24-byte header only when bit 1 of A_0 is set.
	/// </summary>
	internal unsafe static void* DoubleVectorScalarDelete(std.kk* i, uint A_0)
	{
		dcp(i);
		if ((A_0 & 1) != 0)
		{
			delete((void*)i, 24uL);
		}
		return i;
	}

	/// <summary>
	/// Moves the stored pointer by _Off doubles of 8 bytes each: _Off 3 adds 24 bytes and _Off -1
	/// steps back 8. No range check.
	/// </summary>
	internal unsafe static void AdvanceDoubleIterator(double** _Where, long _Off)
	{
		*(long*)_Where = *(long*)_Where + _Off * 8L;
	}

	internal unsafe static malVirtualMachining.malSimulationData* UnfancySimulationData(malVirtualMachining.malSimulationData* _Ptr)
	{
		return _Ptr;
	}

	internal unsafe static malVirtualMachining.malEngagementZone* UnfancyZones(malVirtualMachining.malEngagementZone* _Ptr)
	{
		return _Ptr;
	}

	internal unsafe static malVirtualMachining.malEngagementData* UnfancyEngagements(malVirtualMachining.malEngagementData* _Ptr)
	{
		return _Ptr;
	}

	internal unsafe static malVirtualMachining.malSimulationData* ForwardSimulationData(malVirtualMachining.malSimulationData* _Arg)
	{
		return _Arg;
	}

	internal unsafe static malVirtualMachining.malEngagementZone* ForwardZone(malVirtualMachining.malEngagementZone* _Arg)
	{
		return _Arg;
	}

	internal unsafe static malVirtualMachining.malEngagementZone* LoadZonePointer(malVirtualMachining.malEngagementZone** _Val)
	{
		return (malVirtualMachining.malEngagementZone*)(*(long*)_Val);
	}

	internal unsafe static malVirtualMachining.malEngagementData* ForwardEngagement(malVirtualMachining.malEngagementData* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.kk* ForwardDoubleVector(std.kk* _Arg)
	{
		return _Arg;
	}

	internal unsafe static double* ForwardDoubleValue(double* _Arg)
	{
		return _Arg;
	}

	internal unsafe static malVirtualMachining.malPowerTorqueData* ForwardPowerTorqueValue(malVirtualMachining.malPowerTorqueData* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void* SimulationAsVoid(malVirtualMachining.malSimulationData* _It)
	{
		return (void*)_It;
	}

	internal unsafe static void* ZoneAsVoid(malVirtualMachining.malEngagementZone* _It)
	{
		return (void*)_It;
	}

	internal unsafe static void* EngagementAsVoid(malVirtualMachining.malEngagementData* _It)
	{
		return (void*)_It;
	}

	internal unsafe static void* DoubleVectorAsVoid(std.kk* _It)
	{
		return (void*)_It;
	}

	internal unsafe static malVirtualMachining.malSimulationData* MoveSimulationData(malVirtualMachining.malSimulationData* _Arg)
	{
		return _Arg;
	}

	internal unsafe static malVirtualMachining.malEngagementZone* MoveZone(malVirtualMachining.malEngagementZone* _Arg)
	{
		return _Arg;
	}

	internal unsafe static malVirtualMachining.malEngagementData* MoveEngagement(malVirtualMachining.malEngagementData* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.kk* MoveDoubleVector(std.kk* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// The allocator is ignored; czl builds the inner vector at _Ptr from i.
	/// </summary>
	internal unsafe static void ConstructDoubleVector(std.qj* __unnamed000, std.kk* _Ptr, std.kk* i)
	{
		czl(_Ptr, i);
	}

	internal unsafe static double* MoveDoubleValue(double* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void ConstructDoubleMoved(std.kl* __unnamed000, double* _Ptr, double* i)
	{
		*_Ptr = *i;
	}

	internal unsafe static malVirtualMachining.malPowerTorqueData* MovePowerTorqueValue(malVirtualMachining.malPowerTorqueData* _Arg)
	{
		return _Arg;
	}

	internal unsafe static double* CopyDoubleValue(double* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void ConstructDoubleCopy(std.kl* __unnamed000, double* _Ptr, double* i)
	{
		*_Ptr = *i;
	}

	internal unsafe static std.kl* ForwardDoubleAllocatorConst(std.kl* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Stores the new pointer and returns the old one; nothing is freed.
	/// </summary>
	internal unsafe static double* ExchangeDoublePointer(double** _Val, void** _New_val)
	{
		long result = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (double*)result;
	}

	internal unsafe static std.kl* MoveDoubleAllocator(std.kl* _Arg)
	{
		return _Arg;
	}

	internal unsafe static double** ForwardDoubleSlot(double** _Arg)
	{
		return _Arg;
	}

	internal unsafe static void* @new(ulong __unnamed000, void* _Where, l.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	/// <summary>
	/// The ManagedTool's first 8 bytes hold the GCHandle of the MillingTool, and each Managed* tool
	/// method resolves it through GetToolTarget before it calls the managed method.
	/// </summary>
	internal unsafe static void ManagedSetHelixAngle(malVirtualMachining.ManagedTool* i, double angle)
	{
		GetToolTarget((qy*)i).SetHelixAngle(angle);
	}

	internal unsafe static void ManagedSetRakeAngle(malVirtualMachining.ManagedTool* i, double angle)
	{
		GetToolTarget((qy*)i).SetRakeAngle(angle);
	}

	internal unsafe static void ManagedSetReliefAngle(malVirtualMachining.ManagedTool* i, double angle)
	{
		GetToolTarget((qy*)i).SetReliefAngle(angle);
	}

	internal unsafe static VirtualMachining.MachiningWizard.MillingTool ManagedGetTool(malVirtualMachining.ManagedTool* i)
	{
		return GetToolTarget((qy*)i);
	}

	internal unsafe static int ManagedGetUnit(malVirtualMachining.ManagedTool* i)
	{
		return GetToolTarget((qy*)i).GetUnit();
	}

	internal unsafe static double ManagedGetDiameter(malVirtualMachining.ManagedTool* i)
	{
		return GetToolTarget((qy*)i).GetDiameter();
	}

	internal unsafe static double ManagedGetFluteHeight(malVirtualMachining.ManagedTool* i)
	{
		return GetToolTarget((qy*)i).GetFluteHeight();
	}

	internal unsafe static double ManagedGetCornerRadius(malVirtualMachining.ManagedTool* i)
	{
		return GetToolTarget((qy*)i).GetCornerRadius();
	}

	internal unsafe static double ManagedGetCornerCenterX(malVirtualMachining.ManagedTool* i)
	{
		return GetToolTarget((qy*)i).GetCornerCenterX();
	}

	internal unsafe static double ManagedGetCornerCenterY(malVirtualMachining.ManagedTool* i)
	{
		return GetToolTarget((qy*)i).GetCornerCenterY();
	}

	internal unsafe static double ManagedGetBaseAngle(malVirtualMachining.ManagedTool* i)
	{
		return GetToolTarget((qy*)i).GetBaseAngle();
	}

	internal unsafe static double ManagedGetSideAngle(malVirtualMachining.ManagedTool* i)
	{
		return GetToolTarget((qy*)i).GetSideAngle();
	}

	internal unsafe static int ManagedGetFluteNumber(malVirtualMachining.ManagedTool* i)
	{
		return GetToolTarget((qy*)i).GetFluteNumber();
	}

	/// <summary>
	/// NaN comes back as NaN and every other value unchanged, so the result always equals what
	/// GetRakeAngle returns. The relief, overhang and holder-length getters below follow the same
	/// shape.
	/// </summary>
	internal unsafe static double ManagedGetRakeAngle(malVirtualMachining.ManagedTool* i)
	{
		double result;
		double rakeAngle = GetToolTarget((qy*)i).GetRakeAngle();
		if (double.IsNaN(rakeAngle))
		{
			result = double.NaN;
		}
		else
		{
			result = rakeAngle;
		}
		return result;
	}

	internal unsafe static double ManagedGetReliefAngle(malVirtualMachining.ManagedTool* i)
	{
		double result;
		double reliefAngle = GetToolTarget((qy*)i).GetReliefAngle();
		if (double.IsNaN(reliefAngle))
		{
			result = double.NaN;
		}
		else
		{
			result = reliefAngle;
		}
		return result;
	}

	internal unsafe static double ManagedGetOverhang(malVirtualMachining.ManagedTool* i)
	{
		double result;
		double overhange = GetToolTarget((qy*)i).GetOverhange();
		if (double.IsNaN(overhange))
		{
			result = double.NaN;
		}
		else
		{
			result = overhange;
		}
		return result;
	}

	internal unsafe static double ManagedGetHolderLength(malVirtualMachining.ManagedTool* i)
	{
		double result;
		double holderLength = GetToolTarget((qy*)i).GetHolderLength();
		if (double.IsNaN(holderLength))
		{
			result = double.NaN;
		}
		else
		{
			result = holderLength;
		}
		return result;
	}

	/// <summary>
	/// Each profile point is 48 bytes, so position 2 lies at the base plus 96.
	/// </summary>
	internal unsafe static malToolProfilePoint* ProfilePointAt(std.pi* i, ulong _Pos)
	{
		return (malToolProfilePoint*)(_Pos * 48 + (ulong)(*(long*)i));
	}

	internal unsafe static VirtualMachining.MachiningWizard.MillingTool GetToolFromRoot(msclr.qx* i)
	{
		return GetToolTarget((qy*)i);
	}

	internal unsafe static VirtualMachining.MachiningWizard.MillingTool GetToolFromRootConst(msclr.qx* i)
	{
		return GetToolTarget((qy*)i);
	}

	internal unsafe static msclr.qx* AssignToolRoot(msclr.qx* i, VirtualMachining.MachiningWizard.MillingTool _right)
	{
		ResetToolRoot(i, _right);
		return i;
	}

	/// <summary>
	/// Allocates a normal GCHandle that keeps the tool alive and stores its raw value in the first
	/// 8 bytes. FreeToolHandle is the matching release.
	/// </summary>
	internal unsafe static msclr.qx* ConstructToolRoot(msclr.qx* i, VirtualMachining.MachiningWizard.MillingTool _ptr)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(_ptr);
		*(long*)i = (long)intPtr.ToPointer();
		return i;
	}

	/// <summary>
	/// Same as GetWizardTarget for tools: a slot of 0 makes the GCHandle conversion throw
	/// InvalidOperationException.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static VirtualMachining.MachiningWizard.MillingTool GetToolTarget(qy* i)
	{
		IntPtr intPtr = new IntPtr(*(long*)i);
		GCHandle gchandle = (GCHandle)intPtr;
		return (VirtualMachining.MachiningWizard.MillingTool)gchandle.Target;
	}

	/// <summary>
	/// Frees the handle and zeroes the slot; any later GetToolTarget on it will throw.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void FreeToolHandle(qy* i)
	{
		IntPtr intPtr = new IntPtr(*(long*)i);
		GCHandle gchandle = (GCHandle)intPtr;
		gchandle.Free();
		*(long*)i = 0L;
	}

	internal unsafe static qy* AllocToolHandle(qy* i, VirtualMachining.MachiningWizard.MillingTool t)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(t);
		*(long*)i = (long)intPtr.ToPointer();
		return i;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HasTool(msclr.qx* i)
	{
		int num;
		if (GetToolTarget((qy*)i) == null)
		{
			num = 0;
		}
		else
		{
			num = 1;
		}
		return (byte)num != 0;
	}

	internal unsafe static msclr.qx* ReplaceToolRoot(msclr.qx* i, VirtualMachining.MachiningWizard.MillingTool _right)
	{
		ResetToolRoot(i, _right);
		return i;
	}

	/// <summary>
	/// Same steps as ResetWizardRoot, but the old tool is disposed only if it implements
	/// IDisposable. The wizard version casts directly and so requires it.
	/// </summary>
	internal unsafe static void ResetToolRoot(msclr.qx* i, VirtualMachining.MachiningWizard.MillingTool _new_ptr)
	{
		if (GetToolTarget((qy*)i) != _new_ptr)
		{
			int num;
			if (GetToolTarget((qy*)i) == null)
			{
				num = 0;
			}
			else
			{
				num = 1;
			}
			if ((byte)num != 0)
			{
				IDisposable disposable = GetToolTarget((qy*)i) as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			SetToolTarget((qy*)i, _new_ptr);
		}
	}

	/// <summary>
	/// Retargets the existing handle in place without allocating a handle or disposing anything.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static qy* SetToolTarget(qy* i, VirtualMachining.MachiningWizard.MillingTool t)
	{
		IntPtr intPtr = new IntPtr(*(long*)i);
		GCHandle gchandle = (GCHandle)intPtr;
		gchandle.Target = t;
		return i;
	}

	internal unsafe static void* @new(ulong __unnamed000, void* _Where, w.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	/// <summary>
	/// Marshal.StringToHGlobalAnsi allocates unmanaged memory that must be returned with
	/// Marshal.FreeHGlobal. A null string gives a null pointer.
	/// </summary>
	internal unsafe static sbyte* ToAnsiString(string str)
	{
		IntPtr intPtr = Marshal.StringToHGlobalAnsi(str);
		return (sbyte*)intPtr.ToPointer();
	}

	/// <summary>
	/// Does no null or zero check: a length of 0 gives an empty array. The copy count is length
	/// cast to int, so the length must fit in int.
	/// </summary>
	internal static double[] ToDoubleArray(IntPtr pData, ulong length)
	{
		double[] array = new double[length];
		Marshal.Copy(pData, array, 0, (int)length);
		return array;
	}

	/// <summary>
	/// Returns null instead of an array when the pointer is null or the length is 0, unlike the
	/// IntPtr overload, which returns an empty array.
	/// </summary>
	internal unsafe static double[] ToDoubleArray(double* dataArray, ulong length)
	{
		if (dataArray != null && length > 0uL)
		{
			IntPtr source = new IntPtr((void*)dataArray);
			double[] array = new double[length];
			Marshal.Copy(source, array, 0, (int)length);
			return array;
		}
		return null;
	}

	internal unsafe static std.dk* StringAtConst(std.kj* i, ulong _Pos)
	{
		return (std.dk*)(_Pos * 32 + (ulong)(*(long*)i));
	}

	/// <summary>
	/// Hands the buffer pointer to the caller and zeroes the slot, so a later FreeCharBuffer on
	/// this holder frees nothing that the caller now owns.
	/// </summary>
	internal unsafe static sbyte* ReleaseCharBuffer(msclr.interop.details.re* i)
	{
		long result = *(long*)i;
		*(long*)i = 0L;
		return (sbyte*)result;
	}

	internal unsafe static sbyte* GetCharBuffer(msclr.interop.details.re* i)
	{
		return (sbyte*)(*(long*)i);
	}

	/// <summary>
	/// Releases the stored buffer with the one-argument FreeMemory but leaves the slot holding the
	/// old address.
	/// </summary>
	internal unsafe static void FreeCharBuffer(msclr.interop.details.re* i)
	{
		FreeMemory((void*)(*(long*)i));
	}

	/// <summary>
	/// The buffer is _size bytes from AllocateMemory; the slot owns it until ReleaseCharBuffer or
	/// FreeCharBuffer.
	/// </summary>
	internal unsafe static msclr.interop.details.re* ConstructCharBuffer(msclr.interop.details.re* i, ulong _size)
	{
		*(long*)i = (long)AllocateMemory(_size);
		return i;
	}

	internal unsafe static void OrphanStringRange(std.kj* i, std.dk* A_0, std.dk* A_1)
	{
	}

	internal unsafe static void RelocateStrings(std.kj* i, std.dk* _First, std.dk* _Last, std.dk* _Dest)
	{
		eul(_First, _Last, _Dest, (std.lu*)i);
	}

	internal unsafe static void RelocateStringsTagged(std.kj* i, std.dk* _First, std.dk* _Last, std.dk* _Dest, std.cr __unnamed003)
	{
		eul(_First, _Last, _Dest, (std.lu*)i);
	}

	internal unsafe static std.dk* UnwrapStringIterator(std.dk** _It)
	{
		return (std.dk*)(*(long*)_It);
	}

	internal unsafe static void* @new(ulong __unnamed000, void* _Where, ab.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	/// <summary>
	/// Keeps both exceptions: innerException is the failure that stopped the load, nestedException
	/// the one raised while cleaning up, which may be null.
	/// </summary>
	internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
	{
		throw new b.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	internal static void ThrowModuleLoadException(string errorMessage)
	{
		throw new b.ModuleLoadException(errorMessage);
	}

	internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
	{
		throw new b.ModuleLoadException(errorMessage, innerException);
	}

	/// <summary>
	/// Adds the handler to b.ModuleUninitializer so that it is called when the module is
	/// uninitialized. RegisterUnloadEvents uses it for OnDomainUnload.
	/// </summary>
	internal static void RegisterModuleUninitializer(EventHandler handler)
	{
		b.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	/// <summary>
	/// Returns false while __scrt_native_dllmain_reason is 0 or 1, and true for any other value.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool __scrt_is_safe_for_managed_code()
	{
		uint num = __scrt_native_dllmain_reason;
		switch (num)
		{
		case 0:
		case 1:
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns 0 for any cookie; the GC.KeepAlive call on a constant has no effect on the result.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static int DefaultDomainCallback(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsInitializationRequired()
	{
		int num;
		// Initialization is needed when euw() holds and coq is still false, or when eux() holds,
		// cow is false and native start-up is still uninitialized.
		if ((euw() && !coq) || (eux() && !cow && __scrt_current_native_startup_state == __scrt_native_startup_state.__scrt_native_startup_uninitialized))
		{
			num = 1;
		}
		else
		{
			num = 0;
		}
		return (byte)num != 0;
	}

	/// <summary>
	/// Returns coo as it stands; this method never sets it.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool GetInitializedFlag()
	{
		return coo;
	}

	/// <summary>
	/// Each Reset* method puts one start-up field back to its initial value: 0, false or
	/// b.Progress.Forward.
	/// </summary>
	internal static void ResetDomainInitialized()
	{
		domainInitialized = 0;
	}

	internal static void ResetUnloadHandled()
	{
		unloadHandled = 0;
	}

	internal static void ResetEntryFlag()
	{
		entryFlag = false;
	}

	internal static void ResetProcessProgress()
	{
		processProgress = b.Progress.Forward;
	}

	internal static void ResetVtableProgress()
	{
		vtableProgress = b.Progress.Forward;
	}

	internal static void ResetDomainProgress()
	{
		domainProgress = b.Progress.Forward;
	}

	internal static void ResetNativeProgress()
	{
		nativeProgress = b.Progress.Forward;
	}

	/// <summary>
	/// The error message is set before eva runs, so a failure inside eva is reported by
	/// InitializeModule with this default-domain text.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static void InitializeDefaultDomain(b.LanguageSupport* i)
	{
		SetErrorMessage((ro*)i, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		eva();
	}

	/// <summary>
	/// Sets the message for this stage first, then registers OnDomainUnload, so a failed
	/// registration is reported with the unload-events text.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void RegisterUnloadEvents(b.LanguageSupport* i)
	{
		SetErrorMessage((ro*)i, "The C++ module failed to load during registration for the unload events.\n");
		RegisterModuleUninitializer(new EventHandler(OnDomainUnload));
	}

	[SecurityCritical]
	internal static void RunAppExitCallback()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// Runs _exit_callback and clears coq. If cot is set, it also runs _cexit, marks native
	/// start-up uninitialized again and clears cot. cow is cleared in every case, and the result is
	/// always 0.
	/// </summary>
	[SecurityCritical]
	internal unsafe static int DomainExitCallback(void* cookie)
	{
		_exit_callback();
		coq = false;
		if (cot)
		{
			_cexit();
			__scrt_current_native_startup_state = __scrt_native_startup_state.__scrt_native_startup_uninitialized;
			cot = false;
		}
		cow = false;
		return 0;
	}

	/// <summary>
	/// Acts only after this domain has set domainInitialized, and only once because of the exchange
	/// on unloadHandled. cor is decremented before the app exit callback runs, and evr runs
	/// afterwards only for the call that brought cor to 0.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[PrePrepareMethod]
	internal static void OnDomainUnload(object A_0, EventArgs A_1)
	{
		if (domainInitialized != 0 && Interlocked.Exchange(ref unloadHandled, 1) == 0)
		{
			bool flag = Interlocked.Decrement(ref cor) == 0;
			RunAppExitCallback();
			if (flag)
			{
				evr();
			}
		}
	}

	/// <summary>
	/// Undoes the increment made in InitializeModule and runs the same exit steps as
	/// OnDomainUnload. If that cleanup throws, the new exception is wrapped together with the
	/// original failure.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void CleanupAfterFailure(b.LanguageSupport* i, Exception innerException)
	{
		try
		{
			// Whether this call released the last reference is decided before the callback runs,
			// so evr runs only for the decrement that reached 0.
			bool flag = Interlocked.Decrement(ref cor) == 0;
			RunAppExitCallback();
			if (flag)
			{
				evr();
			}
		}
		catch (Exception ex)
		{
			ThrowNestedModuleLoadException(innerException, ex);
		}
		catch
		{
			ThrowNestedModuleLoadException(innerException, null);
		}
	}

	/// <summary>
	/// Allocates the empty GCHandle for the error message before any stage can call SetErrorMessage
	/// on it.
	/// </summary>
	[SecurityCritical]
	internal unsafe static b.LanguageSupport* ConstructLanguageSupport(b.LanguageSupport* i)
	{
		AllocErrorMessage((ro*)i);
		return i;
	}

	/// <summary>
	/// Frees the error-message handle; GetErrorMessage and SetErrorMessage must not be used on i
	/// after this.
	/// </summary>
	[SecurityCritical]
	internal unsafe static void DestroyLanguageSupport(b.LanguageSupport* i)
	{
		FreeErrorMessage((ro*)i);
	}

	/// <summary>
	/// Increments cor, runs evo, and turns any exception into a b.ModuleLoadException that carries
	/// the message of the last stage reached. Cleanup runs only when the increment has happened,
	/// tracked by flag, so a failure before it does not decrement cor.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void InitializeModule(b.LanguageSupport* i)
	{
		bool flag = false;
		// The empty try with its finally forms a constrained region; the runtime does not
		// interrupt a finally block with a thread abort, so the increment and flag = true happen
		// together or not at all.
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			SetErrorMessage((ro*)i, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref cor);
				flag = true;
			}
			evo(i);
		}
		catch (Exception ex)
		{
			if (flag)
			{
				CleanupAfterFailure(i, ex);
			}
			// If CleanupAfterFailure throws its nested exception, that exception leaves the method
			// before this line is reached.
			ThrowModuleLoadException(GetErrorMessage((ro*)i), ex);
		}
		catch
		{
			if (flag)
			{
				CleanupAfterFailure(i, null);
			}
			ThrowModuleLoadException(GetErrorMessage((ro*)i), null);
		}
	}

	/// <summary>
	/// The first 8 bytes of i hold a GCHandle whose target is the current error message string, set
	/// stage by stage through SetErrorMessage.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static string GetErrorMessage(ro* i)
	{
		IntPtr intPtr = new IntPtr(*(long*)i);
		GCHandle gchandle = (GCHandle)intPtr;
		return (string)gchandle.Target;
	}

	/// <summary>
	/// Replaces the target of the existing handle; no new handle is allocated, so calling this
	/// repeatedly costs no extra handles.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static ro* SetErrorMessage(ro* i, string t)
	{
		IntPtr intPtr = new IntPtr(*(long*)i);
		GCHandle gchandle = (GCHandle)intPtr;
		gchandle.Target = t;
		return i;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void FreeErrorMessage(ro* i)
	{
		IntPtr intPtr = new IntPtr(*(long*)i);
		GCHandle gchandle = (GCHandle)intPtr;
		gchandle.Free();
		*(long*)i = 0L;
	}

	/// <summary>
	/// Allocates the handle with a null target so that later stages only retarget it.
	/// GetErrorMessage returns null until a message is set.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static ro* AllocErrorMessage(ro* i)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(long*)i = (long)intPtr.ToPointer();
		return i;
	}

	/// <summary>
	/// Widens the int count to ulong and calls the ulong overload with the same pointer, element
	/// size and destructor.
	/// </summary>
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void __ehvec_dtor(void* ptr, ulong size, int count, delegate*<void*, void> destructor)
	{
		__ehvec_dtor(ptr, size, (ulong)count, destructor);
	}

	/// <summary>
	/// Walks the facet list headed by cqz, whose nodes keep the next pointer in their first 8
	/// bytes. Each node is unlinked before ewd and the 16-byte delete run, so cqz never points at a
	/// freed node.
	/// </summary>
	internal unsafe static void TidyFacets(std._Fac_tidy_reg_t* i)
	{
		if (cqz != null)
		{
			do
			{
				std._Fac_node* ptr = cqz;
				cqz = (std._Fac_node*)(*(long*)cqz);
				ewd(ptr);
				delete((void*)ptr, 16uL);
			}
			while (cqz != null);
		}
	}

	/// <summary>
	/// Always runs ewd, and frees the 16-byte node only when bit 1 of A_0 is set.
	/// </summary>
	internal unsafe static void* FacetNodeScalarDelete(std._Fac_node* i, uint A_0)
	{
		ewd(i);
		if ((A_0 & 1) != 0)
		{
			delete((void*)i, 16uL);
		}
		return i;
	}

	/// <summary>
	/// Queues ewh with _atexit_m to run at exit.
	/// </summary>
	internal unsafe static void RegisterFacetTidy()
	{
		_atexit_m((delegate*<void>)(&ewh));
	}

	/// <summary>
	/// Returns the stored handle boxed as a GCHandle, or null when no handle is stored.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static ValueType GetLockHandle()
	{
		if (lockObjectHandle != null)
		{
			IntPtr intPtr = new IntPtr(lockObjectHandle);
			return GCHandle.FromIntPtr(intPtr);
		}
		return null;
	}

	/// <summary>
	/// Clears the stored handle value before ewl receives the new object, so no earlier handle
	/// value is kept here.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void SetLockObject(object value)
	{
		lockObjectHandle = null;
		ewl(value);
	}

	/// <summary>
	/// True exactly when ewm returns a non-null object.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsLockInitialized()
	{
		int num;
		if (ewm() == null)
		{
			num = 0;
		}
		else
		{
			num = 1;
		}
		return (byte)num != 0;
	}

	/// <summary>
	/// Creates a fresh lock object and restarts the count at 0 when none exists, then adds one
	/// reference. The first call therefore leaves lockRefCount at 1.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void AddLockRef()
	{
		if (!IsLockInitialized())
		{
			SetLockObject(new object());
			lockRefCount = 0;
		}
		lockRefCount = lockRefCount + 1;
	}

	/// <summary>
	/// Drops one reference; the call that brings the count to 0 runs ewn. Calling it with no
	/// references outstanding makes the count negative.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void ReleaseLockRef()
	{
		lockRefCount = lockRefCount + -1;
		if (lockRefCount == 0)
		{
			ewn();
		}
	}

	/// <summary>
	/// EnterLock and ExitLock take ewm's object on each call. Both require IsLockInitialized to be
	/// true, because Monitor throws on a null object.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void EnterLock()
	{
		Monitor.Enter(ewm());
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void ExitLock()
	{
		Monitor.Exit(ewm());
	}

	/// <summary>
	/// Enters the monitor only when a lock object exists, and returns whether it did, so callers
	/// know whether to exit later.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryEnterLock()
	{
		bool result = false;
		if (IsLockInitialized())
		{
			EnterLock();
			result = true;
		}
		return result;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryExitLock()
	{
		bool result = false;
		if (IsLockInitialized())
		{
			ExitLock();
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Adds a reference and reports whether a lock object now exists. Each true result must be
	/// paired with one TerminateLock.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool InitializeLock()
	{
		AddLockRef();
		return IsLockInitialized();
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void TerminateLock()
	{
		ReleaseLockRef();
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_m()
	{
		bool flag = true;
		int result = 0;
		// Sets up the list only when the lock is ready. A failed InitializeLock leaves the list
		// untouched and returns 0.
		if (InitializeLock() == flag)
		{
			IntPtr intPtr = Marshal.AllocHGlobal(256);
			// 256 bytes hold 32 function pointers of 8 bytes. Begin and end start out equal and
			// encoded, which marks an empty list with capacity 32.
			crf = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
			crj = crf;
			crg = 32uL;
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Same set-up as _initatexit_m for the per-domain list, but it returns 1 even when
	/// InitializeLock reports failure and the list is left untouched.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain()
	{
		bool flag = true;
		if (InitializeLock() == flag)
		{
			IntPtr intPtr = Marshal.AllocHGlobal(256);
			__onexitbegin_app_domain = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32uL;
		}
		return 1;
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void __ehvec_ctor(void* ptr, ulong size, int count, delegate*<void*, void> constructor, delegate*<void*, void> destructor)
	{
		__ehvec_ctor(ptr, size, (ulong)count, constructor, destructor);
	}

	/// <summary>
	/// The handle of the module that defines b.ThisModule, which ResolveFunctionPointer uses to
	/// resolve method tokens.
	/// </summary>
	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		return typeof(b.ThisModule).Module.ModuleHandle;
	}

	/// <summary>
	/// Treats the low 32 bits of the function-pointer value as a method token, resolves it through
	/// this module's handle and returns the method's native entry point.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
	{
		IntPtr functionPointer = GetThisModuleHandle().ResolveMethodHandle((int)(nint)methodToken).GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}
}
