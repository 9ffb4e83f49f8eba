// Stand-in for Java.Interop's peer-member tables: each call is dispatched to the Java-side class
// registered under the peer's JNI name, by method name and signature ("name.(sig)ret").
using System;
using System.Linq;
using System.Reflection;

namespace Java.Interop
{
	public struct JniObjectReference
	{
		public JniObjectReference(IntPtr handle) { Handle = handle; }
		public IntPtr Handle { get; }
	}

	/// <summary>One JNI argument: a primitive's bits or a handle.</summary>
	public struct JniArgumentValue
	{
		internal long Value;
		public JniArgumentValue(int value) { Value = value; }
		public JniArgumentValue(long value) { Value = value; }
		public JniArgumentValue(bool value) { Value = value ? 1 : 0; }
		public JniArgumentValue(double value) { Value = BitConverter.DoubleToInt64Bits(value); }
		public JniArgumentValue(float value) { Value = BitConverter.DoubleToInt64Bits(value); }
		public JniArgumentValue(IntPtr value) { Value = value.ToInt64(); }
		public JniArgumentValue(JniObjectReference value) { Value = value.Handle.ToInt64(); }
	}

	public interface IJavaPeerable
	{
		JniObjectReference PeerReference { get; }
	}

	public sealed class JniType
	{
		internal JniType(string name) { Name = name; }
		public string Name { get; }
		public JniObjectReference PeerReference => new JniObjectReference(Jvm.ClassHandle(Name));
	}

	public class JniPeerMembers
	{
		public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
		{
			JniPeerTypeName = jniPeerTypeName;
			ManagedPeerType = managedPeerType;
			JniPeerType = new JniType(jniPeerTypeName);
			InstanceMethods = new JniInstanceMethods(this);
			StaticMethods = new JniStaticMethods(this);
			InstanceFields = new JniInstanceFields();
		}

		public string JniPeerTypeName { get; }
		public Type ManagedPeerType { get; }
		public JniType JniPeerType { get; }
		public JniInstanceMethods InstanceMethods { get; }
		public JniStaticMethods StaticMethods { get; }
		public JniInstanceFields InstanceFields { get; }

		internal static (string Name, string Signature) Split(string id)
		{
			int dot = id.IndexOf('.');
			return (id.Substring(0, dot), id.Substring(dot + 1));
		}

		internal static JniObjectReference Ref(object value) => new JniObjectReference(Jvm.HandleOf(value));
	}

	public sealed unsafe class JniInstanceMethods
	{
		readonly JniPeerMembers members;
		internal JniInstanceMethods(JniPeerMembers members) { this.members = members; }

		/// <summary>
		/// Creates the Java-side object of the nearest class that the Java side knows, so a managed
		/// subclass gets its bound base's behaviour.
		/// </summary>
		public JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters)
		{
			var name = members.JniPeerTypeName;
			for (var t = declaringType; t != null; t = t.BaseType)
			{
				var register = t.GetCustomAttribute<Android.Runtime.RegisterAttribute>(false);
				if (register != null && Jvm.FindClass(register.Name) != null) { name = register.Name; break; }
			}
			var args = Jvm.Arguments(constructorSignature, parameters);
			return JniPeerMembers.Ref(Jvm.Construct(name, constructorSignature, args));
		}

		/// <summary>
		/// Empty in this stub, because StartCreateInstance already built the whole object; in
		/// Java.Interop this call completes construction of the instance that StartCreateInstance
		/// began.
		/// </summary>
		public void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters) { }

		object Invoke(string id, IJavaPeerable self, JniArgumentValue* parameters)
		{
			var (name, signature) = JniPeerMembers.Split(id);
			var target = Jvm.Resolve(self.PeerReference.Handle);
			return Jvm.Call(target, name, signature, Jvm.Arguments(signature, parameters));
		}

		public void InvokeVirtualVoidMethod(string id, IJavaPeerable self, JniArgumentValue* parameters) => Invoke(id, self, parameters);
		public int InvokeVirtualInt32Method(string id, IJavaPeerable self, JniArgumentValue* parameters) => (int)Invoke(id, self, parameters);
		public long InvokeVirtualInt64Method(string id, IJavaPeerable self, JniArgumentValue* parameters) => (long)Invoke(id, self, parameters);
		public bool InvokeVirtualBooleanMethod(string id, IJavaPeerable self, JniArgumentValue* parameters) => (bool)Invoke(id, self, parameters);
		public double InvokeVirtualDoubleMethod(string id, IJavaPeerable self, JniArgumentValue* parameters) => (double)Invoke(id, self, parameters);
		public JniObjectReference InvokeVirtualObjectMethod(string id, IJavaPeerable self, JniArgumentValue* parameters) => JniPeerMembers.Ref(Invoke(id, self, parameters));
		/// <summary>
		/// The nonvirtual calls take the same path as the virtual ones here, so an override in a
		/// subclass still runs; JNI's nonvirtual calls run the named class's own implementation.
		/// </summary>
		public void InvokeNonvirtualVoidMethod(string id, IJavaPeerable self, JniArgumentValue* parameters) => Invoke(id, self, parameters);
		public int InvokeNonvirtualInt32Method(string id, IJavaPeerable self, JniArgumentValue* parameters) => (int)Invoke(id, self, parameters);
		public long InvokeNonvirtualInt64Method(string id, IJavaPeerable self, JniArgumentValue* parameters) => (long)Invoke(id, self, parameters);
		public bool InvokeNonvirtualBooleanMethod(string id, IJavaPeerable self, JniArgumentValue* parameters) => (bool)Invoke(id, self, parameters);
		public double InvokeNonvirtualDoubleMethod(string id, IJavaPeerable self, JniArgumentValue* parameters) => (double)Invoke(id, self, parameters);
		public JniObjectReference InvokeNonvirtualObjectMethod(string id, IJavaPeerable self, JniArgumentValue* parameters) => JniPeerMembers.Ref(Invoke(id, self, parameters));
	}

	public sealed unsafe class JniStaticMethods
	{
		readonly JniPeerMembers members;
		internal JniStaticMethods(JniPeerMembers members) { this.members = members; }

		object Invoke(string id, JniArgumentValue* parameters)
		{
			var (name, signature) = JniPeerMembers.Split(id);
			return Jvm.CallStatic(members.JniPeerTypeName, name, signature, Jvm.Arguments(signature, parameters));
		}

		public void InvokeVoidMethod(string id, JniArgumentValue* parameters) => Invoke(id, parameters);
		public int InvokeInt32Method(string id, JniArgumentValue* parameters) => (int)Invoke(id, parameters);
		public bool InvokeBooleanMethod(string id, JniArgumentValue* parameters) => (bool)Invoke(id, parameters);
		public JniObjectReference InvokeObjectMethod(string id, JniArgumentValue* parameters) => JniPeerMembers.Ref(Invoke(id, parameters));
	}

	/// <summary>Fields of a Java-side object, read and written by their Java names.</summary>
	public sealed class JniInstanceFields
	{
		/// <summary>
		/// Looks the field up by name alone and ignores the type part of the id, where JNI matches
		/// a field by both name and type.
		/// </summary>
		static FieldInfo Field(object target, string id) =>
			target.GetType().GetField(JniPeerMembers.Split(id).Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
				?? throw new Java.Lang.NoSuchFieldError(id);

		public JniObjectReference GetObjectValue(string id, IJavaPeerable self)
		{
			var target = Jvm.Resolve(self.PeerReference.Handle);
			return JniPeerMembers.Ref(Field(target, id).GetValue(target));
		}

		public void SetValue(string id, IJavaPeerable self, JniObjectReference value)
		{
			var target = Jvm.Resolve(self.PeerReference.Handle);
			Field(target, id).SetValue(target, Jvm.Resolve(value.Handle));
		}
	}
}

namespace Android.Runtime
{
	using Java.Interop;

	public class XAPeerMembers : JniPeerMembers
	{
		public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType) { }
	}

	public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, DoNotRegister = 16, TransferGlobalRef = 2 }

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute(string name) { Name = name; }
		public RegisterAttribute(string name, string signature, string connector) { Name = name; Signature = signature; Connector = connector; }
		public string Name { get; }
		public string Signature { get; }
		public string Connector { get; }
		public bool DoNotGenerateAcw { get; set; }
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class PreserveAttribute : Attribute
	{
		public bool AllMembers { get; set; }
	}

	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
	public sealed class GeneratedEnumAttribute : Attribute { }

	public interface IJavaObject : IDisposable
	{
		IntPtr Handle { get; }
	}

	/// <summary>A JValue carries one argument of a direct JNIEnv call.</summary>
	public struct JValue
	{
		internal long Value;
		public JValue(int value) { Value = value; }
		public JValue(long value) { Value = value; }
		public JValue(double value) { Value = BitConverter.DoubleToInt64Bits(value); }
		public JValue(IntPtr value) { Value = value.ToInt64(); }
	}

	public static class JNINativeWrapper
	{
		/// <summary>
		/// Returns the delegate unchanged; Xamarin.Android wraps it so exceptions thrown by managed
		/// code are caught before they cross into Java.
		/// </summary>
		public static Delegate CreateDelegate(Delegate dlg) => dlg;
	}

	public static unsafe class JNIEnv
	{
		public static IntPtr NewString(string text) => text == null ? IntPtr.Zero : Jvm.HandleOf(new string(text.AsSpan()));
		/// <summary>
		/// Ignores the ownership argument; the runtime deletes the local reference when it is told
		/// the reference is transferred.
		/// </summary>
		public static string GetString(IntPtr handle, JniHandleOwnership transfer) => (string)Jvm.Resolve(handle);
		public static IntPtr GetObjectClass(IntPtr handle) => Jvm.ClassHandle(Jvm.JavaNames(Jvm.Resolve(handle)).FirstOrDefault() ?? "java/lang/Object");
		public static bool IsInstanceOf(IntPtr handle, IntPtr classHandle) =>
			Jvm.JavaNames(Jvm.Resolve(handle)).Contains(((JavaClassRef)Jvm.Resolve(classHandle)).Name);
		public static string GetClassNameFromInstance(IntPtr handle) => Jvm.JavaNames(Jvm.Resolve(handle)).FirstOrDefault()?.Replace('/', '.');
		/// <summary>
		/// Reference management does nothing here: the same handle comes back and deletes have no
		/// effect, whereas JNI hands out a new global reference that must be freed.
		/// </summary>
		public static IntPtr NewGlobalRef(IntPtr handle) => handle;
		public static void DeleteGlobalRef(IntPtr handle) { }
		public static void DeleteLocalRef(IntPtr handle) { }
		public static IntPtr ToLocalJniHandle(IJavaObject value) => value == null ? IntPtr.Zero : value.Handle;
		public static IntPtr GetMethodID(IntPtr classHandle, string name, string signature) => Jvm.MethodHandle(name, signature);

		static object Call(IntPtr handle, IntPtr methodId, JValue* args)
		{
			var method = Jvm.Method(methodId);
			var (parameters, _) = Jvm.ParseSignature(method.Signature);
			var values = new object[parameters.Count];
			for (int i = 0; i < values.Length; i++) values[i] = Jvm.FromJni(parameters[i], args[i].Value);
			return Jvm.Call(Jvm.Resolve(handle), method.Name, method.Signature, values);
		}

		public static double CallDoubleMethod(IntPtr handle, IntPtr methodId, JValue* args) => (double)Call(handle, methodId, args);
		public static void CallVoidMethod(IntPtr handle, IntPtr methodId) => Call(handle, methodId, null);
		public static void CallVoidMethod(IntPtr handle, IntPtr methodId, JValue* args) => Call(handle, methodId, args);
		public static int CallIntMethod(IntPtr handle, IntPtr methodId) => (int)Call(handle, methodId, null);
		public static bool CallBooleanMethod(IntPtr handle, IntPtr methodId, JValue* args) => (bool)Call(handle, methodId, args);
		public static IntPtr CallObjectMethod(IntPtr handle, IntPtr methodId, JValue* args) => Jvm.HandleOf(Call(handle, methodId, args));
	}

	/// <summary>A Java collection seen as a managed one; each element is wrapped on read.</summary>
	public static class JavaCollection<T> where T : class
	{
		public static System.Collections.Generic.ICollection<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
		{
			if (handle == IntPtr.Zero) return null;
			var items = (System.Collections.IEnumerable)Jvm.Resolve(handle);
			// Returns a copied list, so later changes on either side are not seen by the other;
			// Xamarin.Android's JavaCollection is a live view of the Java collection.
			return items.Cast<object>().Select(o => Java.Lang.Object.GetObject<T>(Jvm.HandleOf(o), JniHandleOwnership.DoNotTransfer)).ToList();
		}

		public static IntPtr ToLocalJniHandle(System.Collections.Generic.ICollection<T> items) =>
			items == null ? IntPtr.Zero : Jvm.HandleOf(new System.Collections.Generic.List<object>(items.Select(i => Jvm.Resolve(((IJavaObject)i).Handle))));
	}

	/// <summary>A java.util.List seen as an IList whose changes go through to the Java-side list.</summary>
	public sealed class JavaList<T> : System.Collections.ObjectModel.Collection<T> where T : class
	{
		readonly System.Collections.IList java;

		/// <summary>
		/// Elements are read once into the managed copy at creation, so Java-side changes made
		/// afterwards do not show; Xamarin.Android's JavaList reads through to the Java list each
		/// time.
		/// </summary>
		JavaList(System.Collections.IList java) : base(java.Cast<object>().Select(o => global::Java.Lang.Object.GetObject<T>(Jvm.HandleOf(o), JniHandleOwnership.DoNotTransfer)).ToList())
		{
			this.java = java;
		}

		public static System.Collections.Generic.IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) =>
			handle == IntPtr.Zero ? null : new JavaList<T>((System.Collections.IList)Jvm.Resolve(handle));

		public static IntPtr ToLocalJniHandle(System.Collections.Generic.IList<T> items) => JavaCollection<T>.ToLocalJniHandle(items);

		static object JavaSide(T item) => item == null ? null : Jvm.Resolve(((IJavaObject)item).Handle);

		protected override void InsertItem(int index, T item) { java.Insert(index, JavaSide(item)); base.InsertItem(index, item); }
		protected override void SetItem(int index, T item) { java[index] = JavaSide(item); base.SetItem(index, item); }
		protected override void RemoveItem(int index) { java.RemoveAt(index); base.RemoveItem(index); }
		protected override void ClearItems() { java.Clear(); base.ClearItems(); }
	}
}
