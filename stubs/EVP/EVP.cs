// Stand-in for the vehicle physics asset (namespace EVP): no driving is simulated. The manager
// records which vehicle is driven; the other parts are plain components to switch on and off.
using UnityEngine;

namespace EVP
{
    public class VehicleManager : MonoBehaviour
    {
        public int selectedVehicle = -1;
        public void SelectVehicle(int vehicleIdx) => selectedVehicle = vehicleIdx;
    }

    public class VehicleController : MonoBehaviour { }
    public class VehicleAudio : MonoBehaviour { }
    public class TireMarksRenderer : MonoBehaviour { }
    public class TireParticleEmitter : MonoBehaviour { }
}
