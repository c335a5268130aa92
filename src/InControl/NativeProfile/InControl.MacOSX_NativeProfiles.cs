/*
 * Declares twenty-two device profiles, each a constructor that sets Name and Meta from calls to
 * A.IT.CC and fills Matchers with vendor/product ID pairs. Nineteen derive from
 * Xbox360DriverMacProfile and three from XboxOneDriverMacProfile, and that base class supplies
 * everything else, since none of these classes defines mappings of its own. A profile lists
 * several pairs when it should match more than one device ID. The @cond nodoc and @endcond markers
 * keep the whole block out of generated documentation.
 */
using UnityEngine;
using InControl;

namespace InControl.NativeProfile
{
	// @cond nodoc

	public class PowerAMiniXboxOneControllerMacProfile : XboxOneDriverMacProfile {
		public PowerAMiniXboxOneControllerMacProfile()
        {
			Name = A.IT.CC(15507);
			Meta = A.IT.CC(15572);

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					// The same 0x24c6/0x543a pair is listed by ProEXXboxOneControllerMacProfile
					// below, so both profiles claim identical IDs; which one a device ends up with
					// is not decided by anything in this class.
					VendorID = 0x24c6,
					ProductID = 0x543a
				}
			};
		}
	}

	/// <summary>
	/// Derives from Xbox360DriverMacProfile rather than XboxOneDriverMacProfile; switching the base
	/// class changes every inherited setting, not just the label.
	/// </summary>
	public class PowerASpectraIlluminatedControllerMacProfile : Xbox360DriverMacProfile {
		public PowerASpectraIlluminatedControllerMacProfile()
		{
			Name = A.IT.CC(15651);
			Meta = A.IT.CC(15726);

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID = 0x24c6,
					ProductID = 0x542a
				}
			};
		}
	}

	public class ProEXXbox360ControllerMacProfile : Xbox360DriverMacProfile {
		public ProEXXbox360ControllerMacProfile()
		{
			Name = A.IT.CC(15815);
			Meta = A.IT.CC(15868);

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID = 0x24c6,
					ProductID = 0x530a
				}
			};
		}
	}

	public class ProEXXboxOneControllerMacProfile : XboxOneDriverMacProfile {
		public ProEXXboxOneControllerMacProfile()
		{
			Name = A.IT.CC(15935);
			Meta = A.IT.CC(15988);

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID = 0x24c6,
					ProductID = 0x543a
				}
			};
		}
	}

	public class QanbaFightStickPlusMacProfile : Xbox360DriverMacProfile {
		public QanbaFightStickPlusMacProfile()
		{
			Name = A.IT.CC(16055);
			Meta = A.IT.CC(16100);

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					// Vendor 0x0738 also appears in SaitekXbox360ControllerMacProfile with product
					// 0xcb02; each entry carries both numbers, so the two profiles stay distinct.
					VendorID = 0x0738,
					ProductID = 0xbeef
				}
			};
		}
	}

	public class RazerAtroxArcadeStickMacProfile : Xbox360DriverMacProfile {
		public RazerAtroxArcadeStickMacProfile()
		{
			Name = A.IT.CC(16159);
			Meta = A.IT.CC(16208);

			// Two pairs with different vendor IDs; either entry on its own is enough to select
			// this profile.
			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher { VendorID = 0x1532, ProductID = 0x0a00 },
				new NativeInputDeviceMatcher { VendorID = 0x24c6, ProductID = 0x5000 }
			};
		}
	}

	public class RazerOnzaControllerMacProfile : Xbox360DriverMacProfile {
		public RazerOnzaControllerMacProfile()
		{
			Name = A.IT.CC(16271);
			Meta = A.IT.CC(16314);

			// The two Onza profiles pair the same product IDs with vendors 0x1bad and 0x1689; this
			// one uses 0xfd01 and RazerOnzaTEControllerMacProfile uses 0xfd00, so editing one
			// product ID must keep the two profiles apart.
			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher { VendorID = 0x1bad, ProductID = 0xfd01 },
				new NativeInputDeviceMatcher { VendorID = 0x1689, ProductID = 0xfd01 }
			};
		}
	}

	public class RazerOnzaTEControllerMacProfile : Xbox360DriverMacProfile {
		public RazerOnzaTEControllerMacProfile()
		{
			Name = A.IT.CC(16371);
			Meta = A.IT.CC(16420);

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher { VendorID = 0x1bad, ProductID = 0xfd00 },
				new NativeInputDeviceMatcher { VendorID = 0x1689, ProductID = 0xfd00 }
			};
		}
	}

	public class RazerSabertoothEliteControllerMacProfile : Xbox360DriverMacProfile {
		public RazerSabertoothEliteControllerMacProfile()
		{
			Name = A.IT.CC(16483);
			Meta = A.IT.CC(16550);

			// Mixes vendors 0x1689 and 0x24c6; 0x24c6 products are spread over many profiles in
			// this file, so a new 0x24c6 pair should be checked against all of them.
			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher { VendorID = 0x1689, ProductID = 0xfe00 },
				new NativeInputDeviceMatcher { VendorID = 0x24c6, ProductID = 0x5d04 }
			};
		}
	}

	public class RazerStrikeControllerMacProfile : Xbox360DriverMacProfile {
		public RazerStrikeControllerMacProfile()
		{
			Name = A.IT.CC(16631);
			Meta = A.IT.CC(16678);

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher { VendorID = 0x1689, ProductID = 0x0001 }
			};
		}
	}

	public class RazerWildcatControllerMacProfile : Xbox360DriverMacProfile {
		public RazerWildcatControllerMacProfile()
		{
			Name = A.IT.CC(16739);
			Meta = A.IT.CC(16788);

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID = 0x1532,
					ProductID = 0x0a03
				}
			};
		}
	}

	public class RedOctaneControllerMacProfile : Xbox360DriverMacProfile {
		public RedOctaneControllerMacProfile()
		{
			Name = A.IT.CC(16851);
			Meta = A.IT.CC(16894);

			// Both pairs share vendor 0x1430 and differ only by product ID.
			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher { VendorID = 0x1430, ProductID = 0xf801 },
				new NativeInputDeviceMatcher { VendorID = 0x1430, ProductID = 0x02a0 }
			};
		}
	}

	public class RockBandDrumsMacProfile : Xbox360DriverMacProfile {
		public RockBandDrumsMacProfile()
		{
			Name = A.IT.CC(16951);
			Meta = A.IT.CC(16982);

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					// Vendor 0x1bad is shared with RockBandGuitarMacProfile (product 0x0002) and
					// the Onza profiles (0xfd00, 0xfd01), so only the product ID tells these
					// profiles apart.
					VendorID = 0x1bad,
					ProductID = 0x0003
				}
			};
		}
	}

	public class RockBandGuitarMacProfile : Xbox360DriverMacProfile {
		public RockBandGuitarMacProfile()
		{
			Name = A.IT.CC(17027);
			Meta = A.IT.CC(17060);

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID = 0x1bad,
					ProductID = 0x0002
				}
			};
		}
	}

	public class RockCandyControllerMacProfile : Xbox360DriverMacProfile {
		public RockCandyControllerMacProfile()
		{
			Name = A.IT.CC(17107);
			Meta = A.IT.CC(17150);

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID = 0x0e6f,
					ProductID = 0x011f
				}
			};
		}
	}

	public class RockCandyXbox360ControllerMacProfile : Xbox360DriverMacProfile {
		public RockCandyXbox360ControllerMacProfile()
		{
			Name = A.IT.CC(17207);
			Meta = A.IT.CC(17268);

			// The 0x0e6f products in this file (0x011f, 0x021f, 0x0146, 0x0246, 0x0346, 0x0201)
			// are all distinct, so each of those IDs selects exactly one profile here.
			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher { VendorID = 0x0e6f, ProductID = 0x021f },
				new NativeInputDeviceMatcher { VendorID = 0x24c6, ProductID = 0xfafe }
			};
		}
	}

	public class RockCandyXboxOneControllerMacProfile : XboxOneDriverMacProfile {
		public RockCandyXboxOneControllerMacProfile()
		{
			Name = A.IT.CC(17343);
			Meta = A.IT.CC(17404);

			// Three product IDs under one vendor; among the 0x0e6f profiles this class alone uses
			// XboxOneDriverMacProfile as its base.
			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher { VendorID = 0x0e6f, ProductID = 0x0146 },
				new NativeInputDeviceMatcher { VendorID = 0x0e6f, ProductID = 0x0246 },
				new NativeInputDeviceMatcher { VendorID = 0x0e6f, ProductID = 0x0346 }
			};
		}
	}

	public class SaitekXbox360ControllerMacProfile : Xbox360DriverMacProfile {
		public SaitekXbox360ControllerMacProfile()
		{
			Name = A.IT.CC(17479);
			Meta = A.IT.CC(17532);

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID = 0x0738,
					ProductID = 0xcb02
				}
			};
		}
	}

	public class TSZPelicanControllerMacProfile : Xbox360DriverMacProfile {
		public TSZPelicanControllerMacProfile()
		{
			Name = A.IT.CC(17599);
			Meta = A.IT.CC(17644);

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID = 0x0e6f,
					ProductID = 0x0201
				}
			};
		}
	}

	public class ThrustmasterFerrari458RacingWheelMacProfile : Xbox360DriverMacProfile {
		public ThrustmasterFerrari458RacingWheelMacProfile()
		{
			Name = A.IT.CC(17703);
			Meta = A.IT.CC(17778);

			// Products 0x5b00 and 0x5b03 go here while 0x5b02 belongs to
			// ThrustmasterGPXControllerMacProfile, so neighbouring IDs split across two profiles.
			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher { VendorID = 0x24c6, ProductID = 0x5b00 },
				new NativeInputDeviceMatcher { VendorID = 0x24c6, ProductID = 0x5b03 }
			};
		}
	}

	public class ThrustmasterGPXControllerMacProfile : Xbox360DriverMacProfile {
		public ThrustmasterGPXControllerMacProfile()
		{
			Name = A.IT.CC(17867);
			Meta = A.IT.CC(17922);

			// Vendor 0x044f appears only in this entry within the file.
			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher { VendorID = 0x044f, ProductID = 0xb326 },
				new NativeInputDeviceMatcher { VendorID = 0x24c6, ProductID = 0x5b02 }
			};
		}
	}

	public class TrustPredatorJoystickMacProfile : Xbox360DriverMacProfile {
		public TrustPredatorJoystickMacProfile()
		{
			Name = A.IT.CC(17991);
			Meta = A.IT.CC(18038);

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					// Vendor 0x0810 appears only here; as with most classes in the file,
					// everything beyond the IDs comes from Xbox360DriverMacProfile.
					VendorID = 0x0810,
					ProductID = 0x0003
				}
			};
		}
	}

	// @endcond
}
