// Stand-in for the Unity 4 Pro image effects and the lens dirtiness effect: camera components the
// game fetches and switches; they draw nothing.
using UnityEngine;

public class AmbientObscurance : MonoBehaviour {
}

public class AntialiasingAsPostEffect : MonoBehaviour {
}

public class Vignetting : MonoBehaviour {
}

public class LensDirtiness : MonoBehaviour {
}

public class MotionBlur : MonoBehaviour {
	public float blurAmount = 0.8f;
}
