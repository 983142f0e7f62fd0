class UnityEngineStandInPlaceholder {}
