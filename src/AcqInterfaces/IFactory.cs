using System;

namespace RaltaLia.AcqInterfaces
{
	/// <summary>
	/// The factory of an acquisition driver: <see cref="LVAcqFactory.CreateInstance"/> loads a driver
	/// library and hands its factory back, through which a module obtains the driver's objects.
	/// </summary>
	internal interface IFactory
	{
		/// <summary>The name of the component.</summary>
		string ComponentName { get; }

		/// <summary>Creates the instance that implements <paramref name="interfaceType"/>.</summary>
		object CreateInstance(Type interfaceType, object[] args);

		/// <summary>Gets the instance created for <paramref name="type"/>.</summary>
		object GetInstanceOf(Type type);

		/// <summary>Creates the instance number <paramref name="index"/> of <paramref name="interfaceType"/>.</summary>
		object CreateMultiInstance(Type interfaceType, int index, object[] args);

		/// <summary>Gets the instance number <paramref name="index"/> created for <paramref name="type"/>.</summary>
		object GetMultiInstanceOf(Type type, int index);
	}
}
