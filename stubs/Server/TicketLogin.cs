// Stand-in for the server's ticket session (Alderix.Client.Ticket.Login): a bare token per agent and product.
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenreTix.Server
{
    public partial class State { public List<TicketToken> Tokens = new List<TicketToken>(); }

    // KodeTiket: 0 train, 1 hotel, 2 flight.
    public partial class TicketToken { public string Token, KodeAgen, KodeTiket; public long Tgl; }

    public partial class TransactionServer
    {
        // The token's agent, or null when the token is unknown or older than a day.
        public Agent TokenAgent(string token)
        {
            var t = S.Tokens.FirstOrDefault(x => x.Token == token && x.Tgl > DateTime.Now.AddDays(-1).Ticks);
            return t == null ? null : Find(t.KodeAgen);
        }

        // The reply is the bare token; a failure is `GAGAL\message`.
        [On("Alderix.Client.Ticket.Login")]
        string TicketLogin(Fields f)
        {
            var a = Auth(f["KodeAgen"], f["Pin"], out var err);
            if (a == null) return "GAGAL\\" + err;
            S.Tokens.RemoveAll(x => x.Tgl < DateTime.Now.AddDays(-1).Ticks);
            var t = new TicketToken { Token = Random(Alnum, 24), KodeAgen = a.KodeAgen, KodeTiket = f["KodeTiket"], Tgl = DateTime.Now.Ticks };
            S.Tokens.Add(t);
            return t.Token;
        }
    }
}
