/*
 * Keeps an ordered list of measurement units, each tagged with a DeviceType, plus a current unit
 * and one base unit per type (Analog or Digital). AddUnit appends units and can set the base and
 * current unit. The properties read these names and the parsed scale, filtered by the current
 * type. CurrentUnitIndex converts between a position among the current type's units and the raw
 * list index in currentUnitIndex. Changing CurrentType moves the current unit forward to one of
 * the new type. Derived classes supply the numeric conversion through Convert.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace RaltaLia.Windows.Forms
{
	internal abstract class MeterUnits
	{
		internal class Unit
		{
			string scale;
			string name;
			DeviceType type;

			internal Unit(string s, string n, DeviceType t)
			{
				scale = s;
				name = n;
				type = t;
			}

			#region PROPERTIES

			internal string Name
			{
				get 
				{
					return name;
				}
				set 
				{
					name = value;
				}
			}
			
			internal string Scale
			{
				get 
				{
					return scale;
				}
				set 
				{
					scale = value;
				}
			}

			/// <summary>
			/// Joins scale and name with a space: "k" and "V" give "k V"; an empty scale gives just
			/// the name, and an empty name gives just the scale.
			/// </summary>
			internal string FullName
			{
				get 
				{
					if ( scale != "" && name != "" )
						return scale + " " + name;
					else if ( scale == "" && name != "" )
						return name;
					else
						return scale;
				}
			}

			internal DeviceType DeviceType
			{
				get 
				{
					return type;
				}
				set 
				{
					type = value;
				}
			}
			#endregion
		}

		/// <summary>
		/// Raw index into units; -1 until a unit is chosen.
		/// </summary>
		protected int currentUnitIndex;
		/// <summary>
		/// Base unit index for each type, as a raw index into units; -1 means none is set yet.
		/// </summary>
		protected int baseUnitDigitalIndex;
		protected int baseUnitAnalogIndex;
		private ArrayList units;
		private DeviceType currentType;

		#region CONSTRUCTOR

		public MeterUnits() {
			currentUnitIndex = -1;
			baseUnitDigitalIndex = -1;
			baseUnitAnalogIndex = -1;
			units = new ArrayList();
			currentType = DeviceType.Digital;
		}

		#endregion

		#region PROPERTIES

		[ComVisible(true)]
		public string[] Units {
			[ComVisible(true)]
			get { 
				string[] s = new string[ units.Count ];

				for ( int i=0; i<s.Length; i++ ) {
					s.SetValue( ( (Unit) units[ i ] ).FullName, i );	
				}
				return s;
			}
		}

		/// <summary>
		/// Full name of the base unit for the current type; "" while that type has no base or its
		/// index falls outside the list.
		/// </summary>
		[ComVisible(true)]
		public string BaseUnit {
			[ComVisible(true)]
			get {
				int idx;

				if( currentType == DeviceType.Analog )
					idx = baseUnitAnalogIndex;
				else idx = baseUnitDigitalIndex;

				if ( idx < 0 || idx >= units.Count ) 
					return "";
				else
					return ( (Unit) units[ idx ] ).FullName;
			}
		}
		
		[ComVisible(true)]
		public int BaseUnitIndex {
			[ComVisible(true)]
			get { 
				int idx;

				if( currentType == DeviceType.Analog )
					idx = baseUnitAnalogIndex;
				else idx = baseUnitDigitalIndex;

				return idx;
			}

			// Clamps to the whole list, not to the current type: with 3 units, 7 becomes 2 and -4
			// becomes 0.
			[ComVisible(true)]
			set {
				int i;

				if (value >= units.Count)
					i = units.Count - 1;
				else if(value < 0)
					i = 0;
				else
					i = value;

				if(currentType == DeviceType.Analog )
					baseUnitAnalogIndex = i;
				else baseUnitDigitalIndex = i;

			}  		
		}

		[ComVisible(true)]
		public string CurrentUnit {
			[ComVisible(true)]
			get { 
				if ( currentUnitIndex < 0 || currentUnitIndex >= units.Count ) 
					return "";
				else
					return ( (Unit) units[ currentUnitIndex ] ).FullName;
			}
		}

		[ComVisible(true)]
		public double CurrentScale {
			// Parsed with the invariant culture, so "0.001" reads the same under any locale; no
			// current unit or an empty scale gives 0, and Double.Parse throws on a scale that is
			// not a number.
			[ComVisible(true)]
			get { 
				if ( currentUnitIndex < 0 || currentUnitIndex >= units.Count || ( (Unit) units [ currentUnitIndex ] ).Scale == "" ) 
					return 0;
				else
					return Double.Parse( ( (Unit) units[ currentUnitIndex ] ).Scale, System.Globalization.CultureInfo.InvariantCulture );
			}
		}

		[ComVisible(true)]
		public string CurrentSingleUnit {
			[ComVisible(true)]
			get { 
				if ( currentUnitIndex < 0 || currentUnitIndex >= units.Count ) 
					return "";
				else
					return ( (Unit) units[ currentUnitIndex ] ).Name;
			}
		}

		/// <summary>
		/// Full names of the units whose type equals CurrentType, in the order they were added.
		/// </summary>
		[ComVisible(true)]
		public string[] DeviceUnits {
			[ComVisible(true)]
			get { 
				ArrayList a = new ArrayList();
				int i;

				for ( i=0; i<units.Count; i++ ) {
					if ( ( ( Unit) units[ i ] ).DeviceType == CurrentType  ) {
						a.Add( ( (Unit) units[ i ] ).FullName );
					}
				}
				string[] s = (string[]) a.ToArray( typeof( string ) );
				return s;
			}
		}

		[ComVisible(true)]
		public int CurrentUnitIndex {
			[ComVisible(true)]
			get {
				int j = 0;

				for ( int i = 0; i < units.Count; i ++ ) {
					if ( ( (Unit) units[ i ] ).DeviceType == currentType ) {
						if ( i == currentUnitIndex ) {
							return j;
						}
						j ++;
					}
				}

				return currentUnitIndex;
			}
			[ComVisible(true)]
			set {
				int i = value, j = 0;
				bool found = false;

				if ( i >= units.Count ) 
					i = 0;
				else if ( i < 0 ) 
					i = units.Count - 1;
				
				// Choose a unit that corresponds to the specified type
				for ( int k = 0; k < units.Count; k ++ ) {
					if ( ( (Unit) units[ k ] ).DeviceType == currentType ) {
						j ++;
						if ( j == i + 1 ) {
							currentUnitIndex = k;
							found = true;
							break;
						}
					}
				}

				// If not found, use the index of the first unit of type
				if ( !found ){
					for ( int k = 0; k < units.Count; k ++ ) {
						if ( ( (Unit) units[ k ] ).DeviceType == currentType ) {
							currentUnitIndex = k;
							break;
						}
					}
				}

				// Assign a valid index
				if ( currentUnitIndex >= units.Count || currentUnitIndex < 0 ) {
					currentUnitIndex = 0;
				}
			}
		}

		[ComVisible(true)]
		public DeviceType CurrentType {
			[ComVisible(true)]
			get {
				return currentType;
			}
			[ComVisible(true)]
			set {
				currentType = value;

				if ( CurrentUnitIndex >= 0 && CurrentUnitIndex < units.Count ) {
					int prev = CurrentUnitIndex;

					while ( ( ( (Unit) units[ currentUnitIndex ] ).DeviceType & currentType ) == 0 ) {
						CurrentUnitIndex ++;
						// Check if reached the end
						if ( prev == CurrentUnitIndex ) {
							break;
						}
					}
				}
			}
		}

		#endregion

		#region METHODS

		/// <summary>
		/// ArrayList.Add returns the new index. Only the first unit flagged b for each type becomes
		/// that type's base; if that unit is also of the current type, it becomes the current unit
		/// too, and later flagged units change nothing.
		/// </summary>
		[ ComVisible(true) ]
		public void AddUnit( string s, string n, DeviceType t, bool b ) {
			bool found = false;

			int unitIndex = units.Add( new Unit( s, n, t ) );

			if ( b ) {
				// Set base unit, the first one that matches the type
				if ( t == DeviceType.Analog && baseUnitAnalogIndex == -1 ) {
					baseUnitAnalogIndex = unitIndex;
					found = true;
				}
				else if ( t == DeviceType.Digital && baseUnitDigitalIndex == -1 ) {
					baseUnitDigitalIndex = unitIndex;
					found = true;
				}

				// If the unit is of the current type, make it the current unit
				if ( t == currentType ) {
					if ( found ) {
						currentUnitIndex = unitIndex;
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// Derived classes supply the conversion of a value between the two given unit indices.
		/// </summary>
		[ComVisible(true)]
		public abstract double Convert( double val, int unitFrom, int unitTo );
	}
}
