// Stand-in for the JNI layer of Xamarin.Android (Java.Interop, Android.Runtime): a handle table
// plays the Java VM. Java-side classes are C# classes marked [JavaClass]; their methods carry the
// Java names and are called by name and signature. Managed peers are called back through the
// handler named in their [Register] attributes, as the real runtime does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Java.Interop
{
	/// <summary>Marks a class of the Java-side replacement with its JNI name.</summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true)]
	public sealed class JavaClassAttribute : Attribute
	{
		public JavaClassAttribute(string name) { Name = name; }
		public string Name { get; }
	}

	/// <summary>A Java class as the handle table holds it.</summary>
	public sealed class JavaClassRef
	{
		public string Name { get; set; }
	}

	sealed class MethodId
	{
		public string Name;
		public string Signature;
	}

	/// <summary>The VM: handles, Java-side classes and calls in both directions.</summary>
	public static class Jvm
	{
		static readonly object Gate = new object();
		static long next = 0x1000;
		static readonly Dictionary<IntPtr, object> Objects = new Dictionary<IntPtr, object>();
		static readonly ConditionalWeakTable<object, object> Handles = new ConditionalWeakTable<object, object>();
		static readonly Dictionary<IntPtr, Java.Lang.Object> Peers = new Dictionary<IntPtr, Java.Lang.Object>();
		static readonly Dictionary<string, Type> Classes = typeof(Jvm).Assembly.GetTypes()
			.SelectMany(t => t.GetCustomAttributes<JavaClassAttribute>(false).Select(a => (a.Name, t)))
			.GroupBy(p => p.Name).ToDictionary(g => g.Key, g => g.First().t);
		static readonly Dictionary<string, JavaClassRef> ClassRefs = new Dictionary<string, JavaClassRef>();

		/// <summary>The handle of an object, made on first use; null gives zero.</summary>
		public static IntPtr HandleOf(object o)
		{
			if (o == null) return IntPtr.Zero;
			if (o is Java.Lang.Object peer && peer.Handle != IntPtr.Zero) return peer.Handle;
			lock (Gate)
			{
				if (Handles.TryGetValue(o, out var h)) return (IntPtr)h;
				var handle = new IntPtr(next += 8);
				Objects[handle] = o;
				Handles.Add(o, handle);
				return handle;
			}
		}

		/// <summary>The object behind a handle: a Java-side object, a string or a managed peer.</summary>
		public static object Resolve(IntPtr handle)
		{
			if (handle == IntPtr.Zero) return null;
			lock (Gate)
			{
				if (Objects.TryGetValue(handle, out var o)) return o;
				if (Peers.TryGetValue(handle, out var p)) return p;
			}
			throw new InvalidOperationException($"JNI: unknown handle 0x{handle.ToInt64():x}");
		}

		internal static void Bind(IntPtr handle, Java.Lang.Object peer)
		{
			lock (Gate) Peers[handle] = peer;
		}

		internal static Java.Lang.Object PeerOf(IntPtr handle)
		{
			lock (Gate) return Peers.TryGetValue(handle, out var p) ? p : null;
		}

		/// <summary>A managed object that stands for itself on the Java side gets a fresh handle.</summary>
		internal static IntPtr NewPeerHandle(Java.Lang.Object peer)
		{
			lock (Gate)
			{
				var handle = new IntPtr(next += 8);
				Peers[handle] = peer;
				return handle;
			}
		}

		public static Type FindClass(string jniName) =>
			Classes.TryGetValue(jniName, out var t) ? t : null;

		public static IntPtr ClassHandle(string jniName)
		{
			lock (Gate)
			{
				if (!ClassRefs.TryGetValue(jniName, out var c)) ClassRefs[jniName] = c = new JavaClassRef { Name = jniName };
				return HandleOf(c);
			}
		}

		internal static IntPtr MethodHandle(string name, string signature) =>
			HandleOf(new MethodId { Name = name, Signature = signature });

		internal static MethodId Method(IntPtr id) => (MethodId)Resolve(id);

		/// <summary>The JNI names an object answers to: its class, bases and interfaces.</summary>
		public static IEnumerable<string> JavaNames(object o)
		{
			var type = o.GetType();
			var types = new[] { type }.Concat(type.GetInterfaces());
			for (var b = type.BaseType; b != null; b = b.BaseType) types = types.Append(b);
			foreach (var t in types)
			{
				foreach (var a in t.GetCustomAttributes<JavaClassAttribute>(false)) yield return a.Name;
				foreach (var a in t.GetCustomAttributes<Android.Runtime.RegisterAttribute>(false)) yield return a.Name;
			}
		}

		#region Signatures
		/// <summary>Splits "(ILjava/lang/String;)V" into its parameter descriptors and return type.</summary>
		public static (List<string> Parameters, string Return) ParseSignature(string signature)
		{
			var parameters = new List<string>();
			int i = signature.IndexOf('(') + 1;
			while (signature[i] != ')') i = ReadType(signature, i, parameters);
			return (parameters, signature.Substring(i + 1));
		}

		static int ReadType(string s, int i, List<string> into)
		{
			int start = i;
			while (s[i] == '[') i++;
			if (s[i] == 'L') i = s.IndexOf(';', i);
			into.Add(s.Substring(start, i - start + 1));
			return i + 1;
		}

		internal static unsafe object[] Arguments(string signature, JniArgumentValue* args)
		{
			var (parameters, _) = ParseSignature(signature);
			var values = new object[parameters.Count];
			for (int n = 0; n < parameters.Count; n++)
				values[n] = FromJni(parameters[n], args[n].Value);
			return values;
		}

		internal static object FromJni(string descriptor, long raw)
		{
			switch (descriptor[0])
			{
				case 'I': return (int)raw;
				case 'J': return raw;
				case 'Z': return raw != 0;
				case 'D': return BitConverter.Int64BitsToDouble(raw);
				case 'F': return (float)BitConverter.Int64BitsToDouble(raw);
				case 'B': return (sbyte)raw;
				default: return Resolve(new IntPtr(raw));
			}
		}
		#endregion

		#region Java-side calls
		public static object Construct(string jniName, string signature, object[] args)
		{
			var type = FindClass(jniName) ?? throw new Java.Lang.NoClassDefFoundError(jniName);
			var ctor = type.GetConstructors().FirstOrDefault(c => Fits(c.GetParameters(), args, signature))
				?? throw new Java.Lang.NoSuchMethodError($"{jniName}.<init>{signature}");
			try { return ctor.Invoke(args); }
			catch (TargetInvocationException e) { throw e.InnerException; }
		}

		/// <summary>Calls a Java-side method, or a managed peer's handler when the target is managed.</summary>
		public static object Call(object target, string name, string signature, params object[] args)
		{
			if (target == null) throw new Java.Lang.NullPointerException($"{name}{signature} on null");
			if (target is Java.Lang.Object peer && !(target is IJavaSide)) return CallManaged(peer, name, signature, args);
			return Invoke(target.GetType(), target, name, signature, args);
		}

		public static object CallStatic(string jniName, string name, string signature, object[] args)
		{
			var type = FindClass(jniName) ?? throw new Java.Lang.NoClassDefFoundError(jniName);
			return Invoke(type, null, name, signature, args);
		}

		static object Invoke(Type type, object target, string name, string signature, object[] args)
		{
			var flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
			var method = type.GetMethods(flags).FirstOrDefault(m => m.Name == name && Fits(m.GetParameters(), args, signature))
				?? throw new Java.Lang.NoSuchMethodError($"{type.Name}.{name}{signature}");
			try { return method.Invoke(target, args); }
			catch (TargetInvocationException e) { throw e.InnerException; }
		}

		static bool Fits(ParameterInfo[] parameters, object[] args, string signature)
		{
			if (parameters.Length != args.Length) return false;
			var (descriptors, _) = ParseSignature(signature);
			for (int i = 0; i < parameters.Length; i++)
			{
				var p = parameters[i].ParameterType;
				var sig = parameters[i].GetCustomAttribute<JavaClassAttribute>();
				if (sig != null && "L" + sig.Name + ";" != descriptors[i]) return false;
				if (args[i] != null && !p.IsInstanceOfType(args[i])) return false;
			}
			return true;
		}

		/// <summary>
		/// Java calling a managed implementation: the [Register] connector of the matching member
		/// names the handler, whose n_ delegate receives handles as the real runtime passes them.
		/// </summary>
		static object CallManaged(Java.Lang.Object peer, string name, string signature, object[] args)
		{
			var register = FindRegistration(peer.GetType(), name, signature)
				?? throw new Java.Lang.NoSuchMethodError($"{peer.GetType().Name}.{name}{signature}");
			var parts = register.Connector.Split(new[] { ':' }, 2);
			var declaring = parts.Length > 1 ? Type.GetType(parts[1].Replace('/', '+'), true) : register.Owner;
			var getter = declaring.GetMethod(parts[0], BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
			var handler = (Delegate)getter.Invoke(null, null);
			var (descriptors, ret) = ParseSignature(signature);
			var values = new object[args.Length + 2];
			values[0] = IntPtr.Zero;
			values[1] = peer.Handle;
			for (int i = 0; i < args.Length; i++)
				values[i + 2] = descriptors[i].Length > 1 ? HandleOf(args[i]) : args[i];
			object result;
			try { result = handler.DynamicInvoke(values); }
			catch (TargetInvocationException e) { throw e.InnerException; }
			return ret.Length > 1 && result is IntPtr h ? Resolve(h) : result;
		}

		sealed class Registration
		{
			public string Connector;
			public Type Owner;
		}

		static Registration FindRegistration(Type type, string name, string signature)
		{
			var types = new List<Type>();
			for (var t = type; t != null; t = t.BaseType) types.Add(t);
			types.AddRange(type.GetInterfaces());
			foreach (var t in types)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					foreach (var a in m.GetCustomAttributes<Android.Runtime.RegisterAttribute>(false))
						if (a.Name == name && a.Signature == signature && !string.IsNullOrEmpty(a.Connector))
							return new Registration { Connector = a.Connector, Owner = t };
			return null;
		}
		#endregion
	}

	/// <summary>Marks a Java-side object that derives from a managed Android class.</summary>
	public interface IJavaSide { }
}
