/*
 * Serializable holder for one server name, empty unless set by the constructor.
 */
using System;

namespace RdClient {

  [Serializable]
  class HyperV {
    internal string Server = string.Empty;

    internal HyperV(string server) {
      Server = server;
    }
  }

}
