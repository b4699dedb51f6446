// Stand-in of the editor host (not the real host): one DispatchProxy that gives each of the
// host's automation objects its interop interface and sends every call to a plain model object.
using System;
using System.Reflection;

namespace Host
{
	public class HostObject : DispatchProxy
	{
		object m_model;

		public static T Create<T>(object model)
		{
			T proxy = Create<T, HostObject>();
			((HostObject)(object)proxy).m_model = model;
			return proxy;
		}

		public static object ModelOf(object proxy)
		{
			return ((HostObject)proxy).m_model;
		}

		/// <summary>
		/// An accessor goes to the model's property of that name (an indexer is Item), any other
		/// call to its method; a member the model lacks throws.
		/// </summary>
		protected override object Invoke(MethodInfo method, object[] args)
		{
			string name = method.Name;
			PropertyInfo prop = name.StartsWith("get_") || name.StartsWith("set_") ? m_model.GetType().GetProperty(name.Substring(4)) : null;
			try
			{
				if (prop != null && name[0] == 'g')
					return prop.GetValue(m_model, args.Length == 0 ? null : args);
				if (prop != null)
				{
					prop.SetValue(m_model, args[args.Length - 1]);
					return null;
				}
				MethodInfo target = m_model.GetType().GetMethod(name);
				if (target == null)
					throw new NotImplementedException(method.DeclaringType.Name + "." + name);
				return target.Invoke(m_model, args);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}
	}
}
