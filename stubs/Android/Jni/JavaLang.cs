// Stand-in for java.lang, java.util and java.io as the app calls them, with the managed peer base
// class Java.Lang.Object whose Handle is a key into the JNI stand-in's handle table.
using System;
using System.Linq;
using System.Reflection;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
	public class Object : IJavaObject, IJavaPeerable
	{
		static readonly JniPeerMembers members = new XAPeerMembers("java/lang/Object", typeof(Object));

		/// <summary>A managed object made in C# stands for itself on the Java side.</summary>
		public Object() { Handle = Jvm.NewPeerHandle(this); }

		public Object(IntPtr handle, JniHandleOwnership transfer)
		{
			if (handle != IntPtr.Zero) SetHandle(handle, transfer);
		}

		public IntPtr Handle { get; private set; }
		public JniObjectReference PeerReference => new JniObjectReference(Handle);
		public virtual JniPeerMembers JniPeerMembers => members;
		protected virtual IntPtr ThresholdClass => members.JniPeerType.PeerReference.Handle;
		protected virtual Type ThresholdType => typeof(Object);

		/// <summary>
		/// The ownership argument is ignored here, so no incoming reference is released, whereas
		/// the Xamarin.Android runtime uses it to decide whether to delete the JNI reference it was
		/// handed.
		/// </summary>
		protected void SetHandle(IntPtr handle, JniHandleOwnership transfer)
		{
			Handle = handle;
			Jvm.Bind(handle, this);
		}

		public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
		/// <summary>
		/// Releases nothing in this stub and the handle stays bound; disposing Xamarin.Android's
		/// Java.Lang.Object frees the JNI reference the peer holds.
		/// </summary>
		protected virtual void Dispose(bool disposing) { }

		public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class => GetObject<T>(handle, transfer);

		/// <summary>
		/// The managed peer of a handle: the object itself when it is managed, else a wrapper made
		/// through the (IntPtr, JniHandleOwnership) constructor, or the invoker for an interface.
		/// </summary>
		public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class
		{
			if (handle == IntPtr.Zero) return null;
			if (Jvm.PeerOf(handle) is T peer) return peer;
			if (Jvm.Resolve(handle) is T same) return same;
			var type = typeof(T);
			if (type.IsInterface)
			{
				var register = type.GetCustomAttribute<RegisterAttribute>(false);
				type = type.Assembly.GetType(register.Connector.Split(',')[0].Replace('/', '+'), true);
			}
			var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null)
				?? throw new InvalidCastException($"No peer constructor on {type}");
			try { return (T)ctor.Invoke(new object[] { handle, transfer }); }
			catch (TargetInvocationException e) { throw e.InnerException; }
		}

		/// <summary>The Java-side object behind the handle, or null when the peer stands for itself.</summary>
		object JavaSide()
		{
			var target = Handle == IntPtr.Zero ? null : Jvm.Resolve(Handle);
			return target == this ? null : target;
		}

		public override string ToString() => JavaSide()?.ToString() ?? base.ToString();

		/// <summary>Java's equals: two peers of Java-side objects compare those objects.</summary>
		public override bool Equals(object obj)
		{
			var target = JavaSide();
			if (target == null) return base.Equals(obj);
			return obj is Object other && target.Equals(other.JavaSide());
		}

		public override int GetHashCode() => JavaSide()?.GetHashCode() ?? base.GetHashCode();

		public static implicit operator Object(string value) => new String(value);
	}

	public class String : Object
	{
		public String(string value) { Value = value; }
		public string Value { get; }
		public override string ToString() => Value;
	}

	public class Integer : Object
	{
		public Integer(int value) { Value = value; }
		public int Value { get; }
		public int IntValue() => Value;
	}

	public class Double : Object
	{
		public Double(double value) { Value = value; }
		public double Value { get; }
		public double DoubleValue() => Value;
	}

	public class Throwable : System.Exception, IJavaObject
	{
		public Throwable() { }
		public Throwable(string message) : base(message) { }
		public IntPtr Handle => Jvm.HandleOf(this);
		public void Dispose() { }
	}

	public class Exception : Throwable
	{
		public Exception() { }
		public Exception(string message) : base(message) { }
	}

	public class RuntimeException : Exception { public RuntimeException(string message) : base(message) { } }
	public class NullPointerException : RuntimeException { public NullPointerException(string message) : base(message) { } }
	public class UnsupportedOperationException : RuntimeException { public UnsupportedOperationException(string message) : base(message) { } }
	public class IllegalStateException : RuntimeException { public IllegalStateException(string message) : base(message) { } }
	public class IllegalArgumentException : RuntimeException { public IllegalArgumentException(string message) : base(message) { } }
	public class Error : Throwable { public Error(string message) : base(message) { } }
	public class NoClassDefFoundError : Error { public NoClassDefFoundError(string message) : base(message) { } }
	public class NoSuchMethodError : Error { public NoSuchMethodError(string message) : base(message) { } }
	public class NoSuchFieldError : Error { public NoSuchFieldError(string message) : base(message) { } }

	public interface IRunnable : IJavaObject
	{
		void Run();
	}
}

namespace Java.IO
{
	public interface ISerializable : IJavaObject { }

	public class IOException : Java.Lang.Exception { public IOException(string message) : base(message) { } }
	public class FileNotFoundException : IOException { public FileNotFoundException(string message) : base(message) { } }

	/// <summary>java.io.File over System.IO paths.</summary>
	public class File : Java.Lang.Object
	{
		public File(string path) { Path = path; }
		public File(File parent, string name) { Path = System.IO.Path.Combine(parent.Path, name); }
		public string Path { get; }
		public string AbsolutePath => System.IO.Path.GetFullPath(Path);
		public bool Exists() => System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);
		public override string ToString() => Path;
	}
}

namespace Java.Util
{
	public sealed class UUID : Java.Lang.Object
	{
		readonly Guid value;
		UUID(Guid value) { this.value = value; }

		/// <summary>Parses the canonical 8-4-4-4-12 form; anything else throws IllegalArgumentException.</summary>
		public static UUID FromString(string name)
		{
			if (name == null) throw new Java.Lang.NullPointerException("name");
			if (name.Count(c => c == '-') != 4 || !Guid.TryParseExact(name, "D", out var guid))
				throw new Java.Lang.IllegalArgumentException("Invalid UUID string: " + name);
			return new UUID(guid);
		}

		public override bool Equals(object obj) => obj is UUID other && other.value == value;
		public override int GetHashCode() => value.GetHashCode();
		public override string ToString() => value.ToString("D");
	}
}
