/*
 * Contract for a container that hands out instances by type and takes them back.
 */
using System;

namespace DaldaLia.M5.RcardService.Service
{
  public interface IRcardServiceContainer
  {
    void Release(Object instance);
    T    Resolve<T>();
  }
}
