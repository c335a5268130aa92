/*
 * Defines a device profile that inherits everything from Xbox360DriverMacProfile except its Name,
 * its Meta and its Matchers, which list three vendor/product ID pairs the profile can be matched
 * on.
 */
using UnityEngine;
using InControl;

namespace InControl.NativeProfile {
    public class PowerAMiniProExControllerMacProfile : Xbox360DriverMacProfile {
    	public PowerAMiniProExControllerMacProfile() 
        {
    		Name = A.IT.CC(15375);
    		Meta = A.IT.CC(15434);

    		Matchers = new NativeInputDeviceMatcher[] {
    			new NativeInputDeviceMatcher {
    				VendorID = 0x15e4,
    				ProductID = 0x3f00
    			},
    			new NativeInputDeviceMatcher {
    				VendorID = 0x24c6,
    				ProductID = 0x531a
    			},
    			new NativeInputDeviceMatcher {
    				VendorID = 0x24c6,
    				ProductID = 0x5300
    			}
    		};
    	}
    }
}
