using System; using System.Collections.Generic;public enum EPartySeatStatus {     Empty = 0,      Taken = 1,  }public enum EPartySize {     Family = 10,      Goverment = 50,  }
